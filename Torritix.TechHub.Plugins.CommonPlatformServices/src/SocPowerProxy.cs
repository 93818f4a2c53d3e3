/*
 * Exposes one processor socket's power and RAPL readings by forwarding each call, keyed by method
 * name, through a linked chain of request handlers that receive the socket's instance set: IPF,
 * CPU MMIO and, when its construction succeeds, MSR. Most getters take the chain's first result
 * and cast it to the return type. PL1 and PL2 limits fall back to the CPU MMIO instance when the
 * chain throws NotImplementedException, and the ByInterface methods read one chosen source
 * directly. The scaled reads need a power unit taken from the MSR instance and cached in a static
 * field that all proxies share.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class SocPowerProxy : BaseProxy, ISocPower
    {
        private IDtpLog? _log;
        /// <summary>
        /// Static, so one value serves every SocPowerProxy whatever its socket: once any proxy
        /// reads a non-null unit, no proxy asks its own MSR again. For example, a call on socket 0
        /// stores its MSR unit, and a later call on socket 1 reuses it. A null read is not kept, so
        /// the next call tries again.
        /// </summary>
        private static float? _powerUnit;

        public uint Id { get; }

        /// <summary>
        /// One proxy per socket, with an IPF, a CPU MMIO and an MSR reader for that socket. The
        /// MSR reader reads its units on construction; when its construction fails the chain goes on without it.
        /// </summary>
        public SocPowerProxy(uint socketId, IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog log, IGrouping<uint, IProcessorAffinity> processorAffinities) :
            base(new DataRetrieverInstanceSet()
            {
                IpfInstance = new IpfSocPower(socketId, methodSet.IpfCaller, log),
                CpuMmioTappInstance = new CpuMmioSocPower(socketId, methodSet.CpuMmioTappCaller, log, processorAffinities),
            }, handlers)
        {
            Id = socketId;
            _log = log;

            // The MSR instance is set after the base constructor so that a throwing MsrSocPower
            // constructor is caught and only costs the MSR-based paths. The proxy keeps its IPF
            // and CPU MMIO instances.
            try
            {
                Instances.MsrTappInstance = new MsrSocPower(socketId, methodSet.MsrTappCaller, log, processorAffinities);
            }
            catch (Exception ex)
            {
                // Logs the failure at Info and the exception itself at Debug; with no log the
                // failure is silent.
                log?.Info("Could not assign MSR instance").Debug(ex);
            }
        }

        /// <summary>
        /// Pattern for the pass-through getters: nameof passes this method's name to the chain, and
        /// First takes the first result, throwing InvalidOperationException if there is none.
        /// Unboxing to uint? succeeds only for a boxed uint or null; any other type throws
        /// InvalidCastException.
        /// </summary>
        public uint? GetIA() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetIA)).First();

        public uint? GetIAEnergy() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetIAEnergy)).First();

        public uint? GetPackageTimeLimitMax() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPackageTimeLimitMax)).First();
        
        /// <summary>
        /// Asks the handler chain first and falls back to the scaled CPU MMIO value only on
        /// NotImplementedException. Any other exception reaches the caller.
        /// </summary>
        public uint? GetPL1Limit()
        {
            uint? data = null;
            try
            {
                data = (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL1Limit)).First();
            }
            catch (NotImplementedException)
            {
                // The fallback yields null when no power unit can be had, for instance when no MSR
                // instance exists and no other proxy has cached a unit yet.
                data = GetPl1FromCpuMmio();
                _log.Info("ExecuteMethod: GetPL1Limit from CPU MMIO.");
            }

            return data;
        }

        public uint? GetPL1TimeWindow() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL1TimeWindow)).First();

        /// <summary>
        /// Works like GetPL1Limit: the handler chain first, then the scaled CPU MMIO value only on
        /// NotImplementedException.
        /// </summary>
        public uint? GetPL2Limit()
        {
            uint? data = null;
            try
            {
                data = (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL2Limit)).First();
            }
            catch (NotImplementedException)
            { 
                data = GetPl2FromCpuMmio();
                _log.Info("ExecuteMethod: GetPL2Limit from CPU MMIO.");
            }

            return data;
        }

        public uint? GetPL4Limit() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL4Limit)).First();

        public uint? GetPowerLimitLock() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPowerLimitLock)).First();

        public uint? GetPowerMax() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPowerMax)).First();

        public uint? GetPowerMin() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPowerMin)).First();

        public float? GetPowerUnit() => (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPowerUnit)).First();

        public uint? GetPsys() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPsys)).First();

        public uint? GetPSysEnergy() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPSysEnergy)).First();

        public uint? GetThermalDesignPower() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetThermalDesignPower)).First();

        public float? GetTimeUnit() => (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetTimeUnit)).First();

        public uint? IntegratedGfx() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(IntegratedGfx)).First();

        public uint? IntegratedGfxEnergy() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(IntegratedGfxEnergy)).First();

        public bool? PL1Enable() => (bool?)Handlers.Value.Execute(Handlers, Instances, nameof(PL1Enable)).First();

        public bool? PL2Enable() => (bool?)Handlers.Value.Execute(Handlers, Instances, nameof(PL2Enable)).First();

        public bool? PowerLimitEnable() => (bool?)Handlers.Value.Execute(Handlers, Instances, nameof(PowerLimitEnable)).First();

        public float? GetEnergyUnit() => (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetEnergyUnit)).First();

        public uint? GetPlatform() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPlatform)).First();

        public uint? GetPlatformEnergy() => (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPlatformEnergy)).First();

        /// <summary>
        /// The proxy itself has no scaled values. The PL1 and PL2 paths call these methods on the
        /// CPU MMIO or MSR instance, never on the proxy.
        /// </summary>
        public uint? GetPL1LimitScaleByUnit(float powerUnit) => throw new System.NotImplementedException();
        public uint? GetPL2LimitScaleByUnit(float powerUnit) => throw new System.NotImplementedException();

        /// <summary>
        /// The Ipf case runs the same chain call as GetPL1Limit but without its CPU MMIO fallback,
        /// so a NotImplementedException reaches the caller. An enum value outside the three cases
        /// returns null.
        /// </summary>
        public uint? GetPL1LimitByInterface(RAPLInterface interfaceType)
        {
            switch(interfaceType)
            {
                case RAPLInterface.Ipf:
                    return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL1Limit)).First();
                case RAPLInterface.CpuMmio:
                    return GetPl1FromCpuMmio();
                case RAPLInterface.Msr:
                    return GetPl1FromMsr();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same dispatch as GetPL1LimitByInterface, but for the PL2 limit.
        /// </summary>
        public uint? GetPL2LimitByInterface(RAPLInterface interfaceType)
        {
            switch (interfaceType)
            {
                case RAPLInterface.Ipf:
                    return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPL2Limit)).First();
                case RAPLInterface.CpuMmio:
                    return GetPl2FromCpuMmio();
                case RAPLInterface.Msr:
                    return GetPl2FromMsr();
                default:
                    return null;
            }
        }
        private uint? GetPl1FromCpuMmio()
        {
            var cpuMmio = Instances.CpuMmioTappInstance as ISocPower;
            var msrInstance = Instances.MsrTappInstance as ISocPower;

            // ??= runs the MSR read only while the cache is null. The null-conditional call gives
            // null when no MSR instance exists.
            _powerUnit ??= msrInstance?.GetPowerUnit();

            // The unit is checked before the CPU MMIO instance. Without an MSR instance this path
            // therefore returns null unless another call or socket has already cached a unit; with
            // a cached unit, CPU MMIO works even without MSR.
            if (_powerUnit == null)
            {
                return null;
            }

            if (cpuMmio == null)
            {
                return null;
            }

            return cpuMmio.GetPL1LimitScaleByUnit((float)_powerUnit);
        }

        private uint? GetPl2FromCpuMmio()
        {
            var cpuMmio = Instances.CpuMmioTappInstance as ISocPower;
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            if (cpuMmio == null)
            {
                return null;
            }

            return cpuMmio.GetPL2LimitScaleByUnit((float)_powerUnit);
        }

        /// <summary>
        /// Reads PL1 from the MSR instance, scaled by the shared power unit. It returns null when
        /// no unit is known or no MSR instance exists.
        /// </summary>
        private uint? GetPl1FromMsr()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            // If we don't have a Power unit, nothing we can do
            if (_powerUnit == null)
            {
                return null;
            }

            if (msrInstance == null)
            {
                return null;
            }

            return msrInstance.GetPL1LimitScaleByUnit((float)_powerUnit);
        }

        private uint? GetPl2FromMsr()
        {
            var cpuMmio = Instances.CpuMmioTappInstance as ISocPower;
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            if (msrInstance == null)
            {
                return null;
            }

            return msrInstance.GetPL2LimitScaleByUnit((float)_powerUnit);
        }

        /// <summary>
        /// The unit is resolved here and passed as an extra argument under the name of the
        /// ScaleByUnit method. The proxy's own ScaleByUnit methods throw NotImplementedException,
        /// so the name only tells the chain which operation to run. Without a unit, null is
        /// returned before the chain is called.
        /// </summary>
        public float? GetMinimumPackagePowerLevel1()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetMinimumPackagePowerLevel1ScaleByUnit), _powerUnit).First();
        }

        public float? GetMaximumPackagePowerLevel1()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetMaximumPackagePowerLevel1ScaleByUnit), _powerUnit).First();
        }

        public float? GetConfigurableTdpLevel1()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetConfigurableTdpLevel1ScaleByUnit), _powerUnit).First();
        }

        /// <summary>
        /// Unlike the level-1 power values, the TDP ratio goes through the chain without a power
        /// unit.
        /// </summary>
        public float? GetTdpRatioLevel1() => (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetTdpRatioLevel1)).First();

        public float? GetMinimumPackagePowerLevel2()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetMinimumPackagePowerLevel2ScaleByUnit), _powerUnit).First();
        }

        public float? GetMaximumPackagePowerLevel2()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetMaximumPackagePowerLevel2ScaleByUnit), _powerUnit).First();
        }

        public float? GetConfigurableTdpLevel2()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            _powerUnit ??= msrInstance?.GetPowerUnit();

            if (_powerUnit == null)
            {
                return null;
            }

            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetConfigurableTdpLevel2ScaleByUnit), _powerUnit).First();
        }

        /// <summary>
        /// An unboxing cast, so the first result must be a boxed CorePerfLimitReasons or null.
        /// </summary>
        public CorePerfLimitReasons? GetCorePerfLimitReasons() => (CorePerfLimitReasons?)Handlers.Value.Execute(Handlers, Instances, nameof(GetCorePerfLimitReasons)).First();

        public float? GetTdpRatioLevel2() => (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetTdpRatioLevel2)).First();

        /// <summary>
        /// These stubs let nameof name the scaled operations for the chain calls above. Calling
        /// them on the proxy directly throws.
        /// </summary>
        public float? GetMinimumPackagePowerLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();
        public float? GetMaximumPackagePowerLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();
        public float? GetConfigurableTdpLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();

        public float? GetMinimumPackagePowerLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();
        public float? GetMaximumPackagePowerLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();
        public float? GetConfigurableTdpLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();

        /// <summary>
        /// A reference cast: a result of another type throws InvalidCastException rather than
        /// giving null.
        /// </summary>
        public ISocStates? GetSocStates() => (ISocStates?)Handlers.Value.Execute(Handlers, Instances, nameof(GetSocStates)).First();

        /// <summary>
        /// Only the Msr case returns a value. Ipf and CpuMmio throw NotImplementedException, and
        /// Msr gives null when no MSR instance exists.
        /// </summary>
        public bool? GetPL1EnableByInterface(RAPLInterface interfaceType)
        {
            switch (interfaceType)
            {
                case RAPLInterface.Ipf:
                    return GetPl1EnableFromIpf();
                case RAPLInterface.CpuMmio:
                    return GetPl1EnableFromCpuMmio();
                case RAPLInterface.Msr:
                    return GetPl1EnableFromMsr();
                default:
                    return null;
            }
        }

        private bool? GetPl1EnableFromMsr()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            // The null-conditional call returns null when the MSR instance is missing or does not
            // implement ISocPower.
            return msrInstance?.PL1Enable();
        }

        private bool? GetPl1EnableFromCpuMmio()
        {
            throw new System.NotImplementedException();
        }

        private bool? GetPl1EnableFromIpf()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Same dispatch as GetPL1EnableByInterface, for PL2. Only the Msr source returns a value.
        /// </summary>
        public bool? GetPL2EnableByInterface(RAPLInterface interfaceType)
        {
            switch(interfaceType)
            {
                case RAPLInterface.Ipf:
                    return GetPl2EnableFromIpf();
                case RAPLInterface.CpuMmio:
                    return GetPl2EnableFromCpuMmio();
                case RAPLInterface.Msr:
                    return GetPl2EnableFromMsr();
                default:
                    return null;
            }
        }

        private bool? GetPl2EnableFromMsr()
        {
            var msrInstance = Instances.MsrTappInstance as ISocPower;
            return msrInstance?.PL2Enable();
        }

        private bool? GetPl2EnableFromCpuMmio()
        {
            throw new System.NotImplementedException();
        }

        private bool? GetPl2EnableFromIpf()
        {
            throw new System.NotImplementedException();
        }
    }
}
