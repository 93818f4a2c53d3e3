using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.PluginInterfaces.Transmission
{
	/// <summary>
	/// System level data describing system configuration, component versions and other information 
	/// about the the overall system that does not change regularly that is being sent as part of the overall upload.
	/// </summary>
	public record SystemEnvelope(SystemInformation SystemInfo, OperatingSystemInfo OsInfo)
	{
	}
}
