// Part of the device plugin stand-ins: where the device keeps the app's data on this machine.
using System;
using System.IO;

namespace Plugin
{
    internal static class DeviceStorage
    {
        /// <summary>The environment variable APP_DATA_DIR, else appdata beside the program.</summary>
        public static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("APP_DATA_DIR");
                return string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "appdata") : root;
            }
        }
    }
}
