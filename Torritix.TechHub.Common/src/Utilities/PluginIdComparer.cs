/*
 * Treats two agent plugins as equal when GetAgentPluginInfo reports the same PluginGuid, and
 * hashes that same GUID so hash-based sets and Distinct agree.
 */
using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.TechHub.Common.Utilities;

public class PluginIdComparer : IEqualityComparer<IAgentPlugin>
{
	public bool Equals(IAgentPlugin? x, IAgentPlugin? y) => x!.GetAgentPluginInfo().PluginGuid == y!.GetAgentPluginInfo().PluginGuid;
	public int GetHashCode([DisallowNull] IAgentPlugin obj) => obj.GetAgentPluginInfo().PluginGuid.GetHashCode();
}
