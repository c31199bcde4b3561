// Stands in for Plugin.Connectivity, which no registry here serves: the phone's network state is this machine's.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
