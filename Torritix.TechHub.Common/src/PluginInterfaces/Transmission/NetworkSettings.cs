using System.Net;

namespace Torritix.TechHub.Common.PluginInterfaces.Transmission
{
	/// <summary>
	/// This defines an interface for the network settings applied for external network communications.
	/// </summary>
	public abstract class NetworkSettings
	{
		/// <summary>
		/// Any specified network traffic rules to apply to the network traffic.
		/// </summary>
		public abstract NetworkTrafficRules AllowedNetworkTraffic { get; }

		/// <summary>
		/// Any web proxy settings.
		/// </summary>
		public abstract IWebProxy WebProxy { get; }
	}
}
