/*
 * Holds a core's throttling flag and utilization; both stay null until assigned.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

internal class CoreInfo : ICoreInfo
{
    public bool? ThrottlingStatus { get; set; }

    public uint? Utilization { get; set; }
}
