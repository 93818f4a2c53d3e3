/*
 * Holds six nullable per-core performance readings, from frequency to voltage, each null until a
 * caller assigns it.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

internal class CorePerformance : ICorePerformance
{
    public uint? Frequency { get; set; }

    public double? ScalabilityRatio { get; set; }

    public double? IAEffecientFrequency { get; set; }

    public double? Current { get; set; }

    public double? PsOverride { get; set; }

    public double? Voltage { get; set; }
}
