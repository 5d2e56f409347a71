/*
 * Reports whether any network interface is available. IsConnected keeps its last answer until
 * CheckNetworkConnection runs again.
 */
using System.Net.NetworkInformation;
using Portal.Controller;
using Xamarin.Forms;

[assembly: Dependency(typeof(Portal.Linux.NetworkConnection))]
namespace Portal.Linux
{
    public class NetworkConnection : INetworkConnection
    {
        public bool IsConnected { get; private set; }

        public void CheckNetworkConnection()
        {
            IsConnected = NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
