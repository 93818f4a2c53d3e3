/*
 * Exposes six nullable properties whose types match ICore's scalability, frequency,
 * efficient-frequency, current, override and voltage getters.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICorePerformance
    {
        double? ScalabilityRatio { get; }
        uint? Frequency { get; }
        double? IAEffecientFrequency { get; }
        double? Current { get; }
        double? PsOverride { get; }
        double? Voltage { get; }

    }
}
