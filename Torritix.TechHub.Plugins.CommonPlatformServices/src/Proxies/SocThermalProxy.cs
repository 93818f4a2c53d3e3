using Torritix.TechHub.Plugins.CommonPlatformServices.Handlers;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Proxies
{
    /// <summary>
    /// One proxy per processor socket, and Id holds the socket key. Each call goes down the handler
    /// chain from the node in Handlers, and the first result is cast to the expected type.
    /// </summary>
    public class SocThermalProxy : BaseProxy, ISocThermal
    {
        private readonly IGrouping<uint, IProcessorAffinity> _processorGroup;
        /// <summary>
        /// Caches TjMax after the first read. A null result is not cached, so GetTjMax asks the
        /// handlers again next time.
        /// </summary>
        private int? _tjMax = null;

        /// <summary>
        /// Processor set properties
        /// </summary>
        public uint Id { get; }

        /// <summary>
        /// One proxy per socket, with an IPF, a CPU MMIO and an MSR reader for that socket's
        /// processors.
        /// </summary>
        public SocThermalProxy(uint socketId, IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog log, IGrouping<uint, IProcessorAffinity> processorAffinities) :
            base(new DataRetrieverInstanceSet()
            {
                IpfInstance = new IpfSocThermal(socketId, methodSet.IpfCaller, log),
                CpuMmioTappInstance = new CpuMmioSocThermal(socketId, methodSet.CpuMmioTappCaller, log, processorAffinities),
                MsrTappInstance = new MsrSocThermal(socketId, methodSet.MsrTappCaller, log, processorAffinities),
            }, handlers)
        {
            Id = socketId;
            _processorGroup = processorAffinities;
        }

        /// <summary>
        /// Get each core package temperature
        /// </summary>
        /// <returns>List of package temperature per core</returns>
        public List<(string, float?)> GetCoreTemperatures()
        {
            List<(string, float?)> result = null;

            try
            {
                // Reads TjMax through GetTjMax, so the cached value is filled on first use.
                result = GetCoreTemperaturesByOffset(GetTjMax());
            }
            catch (NotImplementedException)
            {
                // Without offset support, every core is still listed, ordered by core id and with
                // a null temperature, so callers get one entry per core.
                return _processorGroup.GroupBy(p => p.CoreId).OrderBy(p => p.Key).Select(core => (core.Key, (float?)null)).ToList();
            }

            return result;
        }

        /// <summary>
        /// Get the display temperature.
        /// </summary>
        /// <returns>Display temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetDisplayTemperature()
        {
            // First() throws if the handler returns an empty list. A null first element gives a
            // null temperature.
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetDisplayTemperature)).First();
        }

        /// <summary>
        /// Get the DRAM temperature.
        /// </summary>
        /// <returns>DRAM temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetDRAMTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetDRAMTemperature)).First();
        }

        /// <summary>
        /// Get the Graphics TCC Offset if programmable.
        /// </summary>
        /// <returns>Graphics TCC Offset value in case of success, null otherwise</returns>
        public uint? GetGraphicsTCCOffset()
        {
            return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGraphicsTCCOffset)).First();
        }

        /// <summary>
        /// Returns whether the value returned by GetGraphicsTCCOffset() is valid.
        /// Some platforms don't support Graphics TCC offset, and will return invalid data.
        /// </summary>
        /// <returns>True if Graphics TCC Offset is valid, false otherwise</returns>
        public bool? GetGraphicsTCCOffsetValid()
        {
            return (bool?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGraphicsTCCOffsetValid)).First();
        }

        /// <summary>
        /// Get the GT max temperature (ï¿½C).
        /// </summary>
        /// <returns>package GT max temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetGTMaxTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGTMaxTemperature)).First();
        }

        /// <summary>
        /// Get the GT Minimum temperature (ï¿½C).
        /// </summary>
        /// <returns>package GT minimum temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetGTMinTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGTMinTemperature)).First();
        }

        /// <summary>
        /// Get the IA temperature (ï¿½C).
        /// </summary>
        /// <returns>IA temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetIATemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetIATemperature)).First();
        }

        /// <summary>
        /// Get the IPU temperature.
        /// </summary>
        /// <returns>IPU temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetIPUTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetIPUTemperature)).First();
        }

        /// <summary>
        /// Get the LLC max temperature.
        /// </summary>
        /// <returns>LLC maximum temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetLLCMaxTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetLLCMaxTemperature)).First();
        }

        /// <summary>
        /// Get the LLC minimum temperature.
        /// </summary>
        /// <returns>LLC minimum temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetLLCMinTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetLLCMinTemperature)).First();
        }

        /// <summary>
        /// Get the media temperature.
        /// </summary>
        /// <returns>Media temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetMediaTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetMediaTemperature)).First();
        }

        /// <summary>
        /// Get the NPU temperature.
        /// </summary>
        /// <returns>NPU temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetNPUTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetNPUTemperature)).First();
        }

        /// <summary>
        /// Get package temperature.
        /// </summary>
        /// <returns>package temperature (ï¿½C) in case of success, null otherwise</returns>
        public int? GetPackageTemp()
        {
            try
            { 
                // Handlers that lack a direct package reading throw NotImplementedException, which
                // sends the call to the TjMax offset route.
                return (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPackageTemp)).First();
            }
            catch (Exception e) when (e is NotImplementedException)
            {
                return GetPackageTempByOffset(GetTjMax());
            }
        }

        /// <summary>
        /// The temperature is TjMax minus the reading below the offset. For example, TjMax 100 and
        /// a reading of 35 give 65. If either value is null, the result is null.
        /// </summary>
        private int? GetPackageTempByOffset(int? tjMax)
        {
            int? offset;
            int? result;

            try
            { 
                offset = tjMax;
                // Changes the uint? reading to int?, so the subtraction cannot wrap as an unsigned
                // value would.
                var belowOffset = (int?)GetPackageTemperatureBelowOffset();
                result = offset - belowOffset;
            }
            catch (Exception e) when (e is NotImplementedException)
            {
                offset = null;
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Get the PCH temperature.
        /// </summary>
        /// <returns>PCH temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetPCHTemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPCHTemperature)).First();
        }

        /// <summary>
        /// Get the SA temperature.
        /// </summary>
        /// <returns>SA temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetSATemperature()
        {
            return (float?)Handlers.Value.Execute(Handlers, Instances, nameof(GetSATemperature)).First();
        }

        /// <summary>
        /// Get the TCC Offset.
        /// </summary>
        /// <returns>TCC Offset value in case of success, null otherwise</returns>
        public uint? GetTCCOffset()
        {
            return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetTCCOffset)).First();
        }

        /// <summary>
        /// Get the TJ Max (maximum possible temperature for the package, in ï¿½C)
        /// </summary>
        /// <returns>temperature reached (ï¿½C) in case of success, null otherwise</returns>
        public int? GetTjMax()
        {
            // The null-coalescing assignment stores the handler result, so later calls skip the
            // hardware read once it is not null.
            return _tjMax ?? (_tjMax = (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetTjMax)).First());
        }

        /// <summary>
        /// Get whether the TCC Offset is programmable.
        /// </summary>
        /// <returns>True if the TCC Offset is programmable, false if not, null in case of issues</returns>
        public bool? IsTCCOffsetProgrammable()
        {
            return (bool?)Handlers.Value.Execute(Handlers, Instances, nameof(IsTCCOffsetProgrammable)).First();
        }

        /// <summary>
        /// Get an indication of the temperature of the GT (Graphic Technology)
        /// This value is derived by subtracting the GT TCC Offset value from the
        /// TCC Temeprature to provide an absolute temperature.
        /// </summary>
        /// <returns>absolute GT temperature (ï¿½C) in case of success, null otherwise</returns>
        public float? GetGTTemperature()
        {
            int? temperature;

            try
            {
                // Handlers return an int here even though the method gives a float?, so the cast
                // is to int? and not to float?.
                temperature = (int?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGTTemperature)).First();
                return temperature == null ? null : temperature;
            }
            catch (Exception e) when (e is NotImplementedException)
            {
                // Same offset route as the package temperature, but using the GT reading below the
                // offset.
                temperature = GetGTTemperatureByOffset(GetTjMax());
                return temperature == null ? null : temperature;
            }
        }

        /// <summary>
        /// Works like GetPackageTempByOffset: TjMax 105 with a GT reading of 40 gives 65, and any
        /// null input gives a null result.
        /// </summary>
        private int? GetGTTemperatureByOffset(int? tjMax)
        {
            int? offset;
            int? result;
            
            try
            { 
                offset = tjMax;
                var belowOffset = (int?)GetGTTemperatureBelowOffset();
                result = offset - belowOffset;
            }
            catch (Exception e) when (e is NotImplementedException)
            {
                offset = null;
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Get the current package temperature below offset reference
        /// temperature (&lt;,= 100).
        /// </summary>
        /// <returns>package temperature (&lt;,= 100) in case of success, null otherwise</returns>
        public uint? GetPackageTemperatureBelowOffset()
        {
            return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetPackageTemperatureBelowOffset)).First();
        }
        /// <summary>
        /// Get the GT temperature below offset reference
        /// temperature (&lt;,= 100).
        /// </summary>
        /// <returns>GT temperature in case of success, null otherwise</returns>
        public uint? GetGTTemperatureBelowOffset()
        {
            return (uint?)Handlers.Value.Execute(Handlers, Instances, nameof(GetGTTemperatureBelowOffset)).First();
        }

        public List<(string, float?)> GetCoreTemperaturesByOffset(int? tjMax)
        {
            // tjMax goes to the handlers as a call parameter, so null is also passed on to them.
            return (List<(string, float?)>)Handlers.Value.Execute(Handlers, Instances, nameof(GetCoreTemperaturesByOffset), tjMax).First();
        }
    }
}
