/*
 * Builds a list of per-core CPU data from the IPF client and exposes the platform's maximum
 * non-turbo frequency. GetCores reads one array from the core info domain and one from the core
 * performance domain, maps each entry to a CoreInfo or CorePerformance, and pairs them by position
 * into Core objects. The constructor runs this once and Refresh replaces the cached list by
 * running it again; both throw AllevexException if either array is null or the counts differ.
 * MaxNonTurboFrequency is not cached and queries the client on every read.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class IpfCpu : ICpu
    {
        IIntelIpfClient _ipfClient;
        IDtpLog _log;

        public IpfCpu(IIntelIpfClient ipfClient, IDtpLog log)
        {
            _log = log;
            _ipfClient = ipfClient;
            // The constructor fails with the same exceptions as GetCores, so an instance exists
            // only once a matching pair of core arrays was read.
            _cores = GetCores();
        }


        List<ICore> _cores;
        /// <summary>
        /// Returns the list held at the time of the call; a later Refresh assigns a new list rather
        /// than changing this one.
        /// </summary>
        public List<ICore> Cores => _cores;

        public uint? MaxNonTurboFrequency => GetMaxNonTurboFrequency();

        const string IpfCpuPerfDomain = "Platform.CPU.Performance";
        const string IpfCpuPerfCoreDomain = "Platform.CPU.Performance.Core";

        const string IpfCpuInfoDomain = "Platform.CPU.Info";
        const string IpfCpuInfoCoreDomain = "Platform.CPU.Info.Core";

        List<ICore> GetCores()
        {
            var coreInfoList = GetCoresInfo();
            var corePerfList = GetCoresPerformance();

            // Zip stops at the shorter sequence, so without this check 8 info entries and 6
            // performance entries would silently yield 6 cores.
            if(coreInfoList.Count != corePerfList.Count)
            {
                throw new AllevexException($"Count of cores retrieved from IPF Info domain ({coreInfoList.Count}) vs Performance domain ({corePerfList.Count}) is not matched");
            }

            var cores = coreInfoList.Zip(corePerfList, (info, perf) =>
            {
                return new Core(info, perf);
            }).ToList<ICore>();

            return cores;
        }

        List<ICoreInfo> GetCoresInfo()
        {
            // A null client also gives null here through the null-conditional call, and so reaches
            // the same exception.
            var coresInfoData = _ipfClient?.GetArray(IpfCpuInfoCoreDomain, true, _log);

            if(coresInfoData == null)
            {
                throw new AllevexException("IPF returned null value for cores info");
            }

            var coreInfoList =  new List<ICoreInfo>(coresInfoData.Select(core=>
            {
                // Each field is null when its property is missing, since the null-conditional
                // operator then skips the conversion.
                ICoreInfo coreInfo = new CoreInfo()
                {
                    ThrottlingStatus = core.GetProperty("ThrottlingStatus", true, _log)?.AsType<bool>(true, _log),
                    Utilization = core.GetProperty("Utilization", true, _log)?.AsType<uint>(true, _log),
                };

                return coreInfo;
            }));

            return coreInfoList;
        }

        List<ICorePerformance> GetCoresPerformance()
        {
            var coresPerfData = _ipfClient?.GetArray(IpfCpuPerfCoreDomain, true, _log);

            if (coresPerfData == null)
            {
                throw new AllevexException("IPF returned null value for cores performance");
            }

            var corePerfList = new List<ICorePerformance>(coresPerfData.Select(core =>
            {
                var corePerf = new CorePerformance()
                {
                    Frequency = core.GetProperty("Frequency", true, _log)?.AsType<uint>(true, _log),
                    IAEffecientFrequency = core.GetProperty("IAEfficientFrequency", true, _log)?.AsType<double>(true, _log),
                    ScalabilityRatio = core.GetProperty("CoreScalabilityRatio", true, _log)?.AsType<double>(true, _log),
                    Current = core.GetProperty("Current", true, _log)?.AsType<double>(true, _log),
                    PsOverride = core.GetProperty("PsOverride", true, _log)?.AsType<double>(true, _log),
                    Voltage = core.GetProperty("Voltage", true, _log)?.AsType<double>(true, _log)
                };

                return corePerf;
            }));

            return corePerfList;
        }

        uint? GetMaxNonTurboFrequency()
        {
            // Builds the key Platform.CPU.Performance.MaxNonTurboFrequency; the result is null
            // when the client is null.
            var dataKey = string.Join(".",IpfCpuPerfDomain, "MaxNonTurboFrequency");
            var maxNonTurboFrequency =  _ipfClient?.GetValue<uint>(dataKey,true, _log);

            return maxNonTurboFrequency;
        }

        public void Refresh()
        {
            _cores = GetCores();
        }
    }
}
