/*
 * Reads SOC power readings and settings from an IPF client, one value per public method. Each
 * method builds a dotted key by joining a fixed domain to a leaf name through Path. It then asks
 * the client for that key as a uint, bool or string, passing true and the logger along. The client
 * and logger are set once by the primary constructor and shared read-only by every call, and no
 * other state is kept, so the methods can be called in any order. When the client is null, every
 * method returns null instead of throwing.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// SocPower is a data class that provides a connection point to an 
    /// Intel platform services client to retrieve 
    /// data related to the power configuration and consumption of an SOC 
    /// (System on Chip).
    /// </summary>
    /// <param name="ipfClient">IPF client</param>
    /// <param name="log">Logger</param>
    public class SocPower(IIntelIpfClient ipfClient, IDtpLog log) : ISocPower
    {
        /// <summary>
        /// Taken from the primary constructor parameter and not checked for null there; each call
        /// below guards it with the null-conditional operator instead.
        /// </summary>
        private readonly IIntelIpfClient _ipfClient = ipfClient;
        /// <summary>
        /// Not used directly in this class; it is only handed to each client call.
        /// </summary>
        private readonly IDtpLog _log = log;

        /// <summary>
        /// Root of every key this class reads; Path joins it to a leaf name with a dot.
        /// </summary>
        private const string IpfSocPowerDomain = "Platform.SOC.Power";
        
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
            // For example, Path("PL1.Limit") yields "Platform.SOC.Power.PL1.Limit", so leaf names
            // may themselves contain dots to reach nested keys.
            return IpfSocPowerDomain + "." + name;
        }

        //
        // CLASS MEMBERS
        //

        /// <inheritdoc />
        public uint? GetIA()
        {
            // With a null client the whole expression short-circuits to null, so callers must
            // treat null as no value rather than as zero.
            return _ipfClient?.GetValue<uint>(Path("IA"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetIAEnergy()
        {
            return _ipfClient?.GetValue<uint>(Path("IAEnergy"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPackageTimeLimitMax()
        {
            return _ipfClient?.GetValue<uint>(Path("PackageTimeLimitMax"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPL1Limit()
        {
            // PL1, PL2 and PL4 values sit one level deeper, each under its own sub-key.
            return _ipfClient?.GetValue<uint>(Path("PL1.Limit"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPL1TimeWindow()
        {
            return _ipfClient?.GetValue<uint>(Path("PL1.TimeWindow"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPL2Limit()
        {
            return _ipfClient?.GetValue<uint>(Path("PL2.Limit"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPL4Limit()
        {
            return _ipfClient?.GetValue<uint>(Path("PL4.Limit"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPowerLimitLock()
        {
            return _ipfClient?.GetValue<uint>(Path("PowerLimitLock"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPowerMax()
        {
            return _ipfClient?.GetValue<uint>(Path("PowerMax"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPowerMin()
        {
            return _ipfClient?.GetValue<uint>(Path("PowerMin"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPowerUnit()
        {
            return _ipfClient?.GetValue<uint>(Path("PowerUnit"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPsys()
        {
            return _ipfClient?.GetValue<uint>(Path("Psys"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetPSysEnergy()
        {
            return _ipfClient?.GetValue<uint>(Path("PSysEnergy"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetThermalDesignPower()
        {
            return _ipfClient?.GetValue<uint>(Path("ThermalDesignPower"), true, _log);
        }

        /// <inheritdoc />
        public uint? GetTimeUnit()
        {
            return _ipfClient?.GetValue<uint>(Path("TimeUnit"), true, _log);
        }

        /// <inheritdoc />
        public uint? IntegratedGfx()
        {
            return _ipfClient?.GetValue<uint>(Path("IntegratedGfx"), true, _log);
        }

        /// <inheritdoc />
        public uint? IntegratedGfxEnergy()
        {
            return _ipfClient?.GetValue<uint>(Path("IntegratedGfxEnergy"), true, _log);
        }

        /// <inheritdoc />
        public string? PL1Enable()
        {
            // The PL1 and PL2 enable flags come back as strings, unlike PowerLimitEnable, so
            // callers get text rather than a bool and must interpret it themselves.
            return _ipfClient?.GetString(Path("PL1.Enable"), true, _log);
        }

        /// <inheritdoc />
        public string? PL2Enable()
        {
            return _ipfClient?.GetString(Path("PL2.Enable"), true, _log);
        }

        /// <inheritdoc />
        public bool? PowerLimitEnable()
        {
            // A null result, as from a null client, is distinct from false.
            return _ipfClient?.GetValue<bool>(Path("PowerLimitEnable"), true, _log);
        }
    }
}
