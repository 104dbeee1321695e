// Stand-in for Xam.Plugin.Connectivity (not served by any registry here): asks this machine
// whether a network is up.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
