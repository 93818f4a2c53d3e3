/*
 * Declares SoC thermal readings: package temperature, TjMax, TCC offsets, per-block temperatures
 * as float?, and per-core lists of name and value pairs. Id is a uint, as in ISocPower.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISocThermal
    {
        uint? GetTCCOffset();
        int? GetPackageTemp();
        int? GetTjMax();
        uint? GetGraphicsTCCOffset();
        bool? GetGraphicsTCCOffsetValid();
        bool? IsTCCOffsetProgrammable();
        float? GetDRAMTemperature();
        float? GetDisplayTemperature();
        float? GetGTMaxTemperature();
        float? GetGTMinTemperature();
        float? GetIATemperature();
        float? GetIPUTemperature();
        float? GetLLCMaxTemperature();
        float? GetLLCMinTemperature();
        float? GetMediaTemperature();
        float? GetNPUTemperature();
        float? GetPCHTemperature();
        float? GetSATemperature();
        float? GetGTTemperature();
        List<(string, float?)> GetCoreTemperatures();
        /// <summary>
        /// Takes an int?, the same type GetTjMax returns, so that result can be passed straight in.
        /// </summary>
        List<(string, float?)> GetCoreTemperaturesByOffset(int? tjMax);
        uint? GetPackageTemperatureBelowOffset();
        uint? GetGTTemperatureBelowOffset();
        uint Id { get; }
    }
}
