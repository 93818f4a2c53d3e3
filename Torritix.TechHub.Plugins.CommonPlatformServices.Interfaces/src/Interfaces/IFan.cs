/*
 * Represents one fan through its fixed identity, a settable FanState and nullable speed readings.
 * Nominal speed and tolerance are requested per FanState, so they can be compared with
 * GetCurrentSpeed.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IFan
    {
        int Index { get; }
        FanType Type { get; }
        string Name { get; }
        ItemId ItemId { get; }
        FanState GetCurrentState();
        void SetCurrentState(FanState fanState);
        int? GetCurrentSpeed();
        int? GetNominalSpeed(FanState fanState);
        int? GetSpeedTolerance(FanState fanState);
        int? GetNumberValidSamples();
        int? GetNumberSamplingIntervals();
    }
}
