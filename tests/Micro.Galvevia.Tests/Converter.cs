/*
 * Runs the converter server inside the test process on a loopback port. Url starts one shared
 * instance the first time it is read. FreeUrl and Start let a test pick a port now and start a
 * server on it later, as the retry test does.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace Micro.Galvevia.Tests
{
    /// <summary>
    /// The converter server of stubs/ConverterServer, started in this process on loopback.
    /// </summary>
    internal static class Converter
    {
        private static readonly Lazy<string> Shared = new Lazy<string>(() => Start(FreeUrl()));

        public static string Url => Shared.Value;

        public static string FreeUrl()
        {
            // Port 0 makes the operating system choose a free port. Stopping the listener releases
            // the port so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        public static string Start(string url)
        {
            var main = Assembly.Load("ConverterServer").EntryPoint;
            // The server runs on a background thread so it does not keep the test process alive
            // after the tests end.
            new Thread(() => main.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
            // The server counts as ready once a TCP connect to its port succeeds. A
            // SocketException means it is not listening yet, so polling goes on.
            AppTest.WaitUntil(() =>
            {
                using (var client = new TcpClient())
                {
                    try
                    {
                        client.Connect(IPAddress.Loopback, new Uri(url).Port);
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }
            });
            return url;
        }
    }
}
