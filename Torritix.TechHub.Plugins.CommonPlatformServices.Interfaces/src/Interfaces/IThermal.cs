/*
 * Represents one thermal sensor through its identity, nullable current and zone readings, and a
 * ZoneCommand that controls zone readings.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IThermal
    {
        int Index { get; }
        ThermalType Type { get; }
        string Name { get; }
        TemperatureInfo? GetCurrentTemperatureReading();
        int? ReadTemperatureZone();
        void ControlTemperatureZoneReadings(ZoneCommand command);
    }
}
