/*
 * Reads SOC thermal readings from an IPF client, one value per public method. Each method joins a
 * fixed thermal domain to a leaf name through Path and asks the client for that key as a uint,
 * bool or float, passing true and the logger. Live temperatures sit under a CurrentTemperature
 * sub-key and come back as float, while limits and offsets come back as uint. The client and
 * logger are fixed at construction and shared by every call, so calls need no particular order. A
 * null client makes every method return null.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// SocThermal is a data class that provides a connection point to an 
    /// Intel platform services client to retrieve 
    /// data related to the thermal management and temperature monitoring of
    /// an SOC (System on Chip).
    /// </summary>
    /// <param name="ipfClient">IPF client</param>
    /// <param name="log">Logger</param>
    public class SocThermal(IIntelIpfClient ipfClient, IDtpLog log) : ISocThermal
    {
        /// <summary>
        /// Not null-checked at construction; each call guards it with the null-conditional operator
        /// instead.
        /// </summary>
        private readonly IIntelIpfClient _ipfClient = ipfClient;
        private readonly IDtpLog _log = log;

        /// <summary>
        /// Root for every key read here, separate from the power domain that SocPower uses.
        /// </summary>
        private const string IpfSocThermalDomain = "Platform.SOC.Thermal";

        //
        // HELPER FUNCTIONS
        //

        /// <summary>
        /// Adds the domain to the path.
        /// </summary>
        /// <param name="name">The name to use.</param>
        /// <returns>The combined path.</returns>
        private static string Path(string name)
        {
            // For example, Path("CurrentTemperature.GT.Max") yields
            // "Platform.SOC.Thermal.CurrentTemperature.GT.Max".
            return IpfSocThermalDomain + "." + name;
        }

        //
        // CLASS MEMBERS
        //

        /// <inheritdoc />
        public uint? GetPackageTemp()
        {
            // Package temperature is read as a whole-number uint, unlike the per-unit float
            // readings further down.
            return _ipfClient?.GetValue<uint>(Path("PackageTemp"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetTCCOffset()
        {
            // The TCC offset is read as a uint, while whether it can be changed is read separately
            // through IsTCCOffsetProgrammable.
            return _ipfClient?.GetValue<uint>(Path("TCCOffset"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetTjMax()
        {
            return _ipfClient?.GetValue<uint>(Path("TjMax"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetGraphicsTCCOffset()
        {
            return _ipfClient?.GetValue<uint>(Path("GraphicsTCCOffset"), true, _log);
        }

        /// <inheritdoc />
        public bool? GetGraphicsTemperatureValid()
        {
            // Returned as bool?, so a null client gives null, which callers must keep apart from
            // false.
            return _ipfClient?.GetValue<bool>(Path("GraphicsTemperatureValid"), true, _log);
        }

        /// <inheritdoc />
        public bool? IsTCCOffsetProgrammable()
        {
            return _ipfClient?.GetValue<bool>(Path("IsTCCOffsetProgrammable"), true, _log);
        }

        /// <inheritdoc />
        public float? GetDRAMTemperature()
        {
            // From here on, every float reading shares the CurrentTemperature prefix, followed by
            // the unit name.
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.DRAM"), true, _log);
        }        

        /// <inheritdoc />
        public float? GetDisplayTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.Display"), true, _log);
        }

        /// <inheritdoc />
        public float? GetGTMaxTemperature()
        {
            // GT and LLC expose separate Max and Min leaves one level deeper, so each bound needs
            // its own call.
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.GT.Max"), true, _log);
        }

        /// <inheritdoc />
        public float? GetGTMinTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.GT.Min"), true, _log);
        }

        /// <inheritdoc />
        public float? GetIATemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.IA"), true, _log);
        }

        /// <inheritdoc />
        public float? GetIPUTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.IPU"), true, _log);
        }

        /// <inheritdoc />
        public float? GetLLCMaxTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.LLC.Max"), true, _log);
        }

        /// <inheritdoc />
        public float? GetLLCMinTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.LLC.Min"), true, _log);
        }

        /// <inheritdoc />
        public float? GetMediaTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.Media"), true, _log);
        }

        /// <inheritdoc />
        public float? GetNPUTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.NPU"), true, _log);
        }

        /// <inheritdoc />
        public float? GetPCHTemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.PCH"), true, _log);
        }

        /// <inheritdoc />
        public float? GetSATemperature()
        {
            return _ipfClient?.GetValue<float>(Path("CurrentTemperature.SA"), true, _log);
        }
    }
}
