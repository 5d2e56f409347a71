/*
 * Exposes a connectivity flag and a method that runs a network check.
 */
using System.Net.Http;

namespace Portal.Controller
{
	public interface INetworkConnection
	{
		bool IsConnected {get;}
		void CheckNetworkConnection();
	}
}
