/*
 * Reads socket temperatures over CPU MMIO: the IA plane temperature, the GT temperature below
 * offset and TjMax. Each working getter runs its register read through the socket's lowest-CoreId
 * affinity entry and wraps it in GetValue, so a failed read is logged and returns null. The result
 * is then cast to the interface's return type. Nothing here goes through CpsCache, so every call
 * does a fresh read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class CpuMmioSocThermal: ISocThermal
    {
        private readonly ICpuMmioTapp _cpuMmioCaller;
        private readonly IDtpLog _log;
        private readonly IProcessorAffinity _proc;

        public CpuMmioSocThermal(uint socketId,
            ICpuMmioTapp cpuMmioCaller,
            IDtpLog log,
            IGrouping<uint, IProcessorAffinity> processorAffinities)
        {
            _cpuMmioCaller = cpuMmioCaller;
            _log = log;
            Id = socketId;

            // Lowest CoreId wins, as in the power reader; an empty grouping makes First throw and
            // construction fails.
            _proc = processorAffinities.OrderBy(p => p.CoreId).First();
        }

        public uint Id { get; }

        public float? GetIATemperature()
        {
            // The value passes through int before the implicit conversion to the float return
            // type, so a non-null result is always a whole number.
            var value = _proc.Run(() => GetValue(() => _cpuMmioCaller.PrimaryPlane0Temperature));
            // The null check comes first because casting a null nullable value to int throws
            // InvalidOperationException.
            return value == null ? null : (int)value;
        }

        public uint? GetGTTemperatureBelowOffset()
        {
            // The .Temperature access sits inside the GetValue lambda, so a failure while reading
            // ThermalStatusGT or its field is also caught and turned into null.
            var value = _proc.Run(() => GetValue(() => _cpuMmioCaller.ThermalStatusGT.Temperature));
            return value == null ? null : (uint)value;
        }

        public int? GetTjMax()
        {
            // TjMax comes from TemperatureTarget.MaxTemperature and is returned as a signed int,
            // guarded against null the same way.
            var value = _proc.Run(() => GetValue(() => _cpuMmioCaller.TemperatureTarget.MaxTemperature));
            return value == null ? null : (int)value;
        }



        public uint? GetTCCOffset() => throw new System.NotImplementedException();
        public int? GetPackageTemp() => throw new System.NotImplementedException();
        public uint? GetGraphicsTCCOffset() => throw new System.NotImplementedException();
        public bool? GetGraphicsTCCOffsetValid() => throw new System.NotImplementedException();
        public bool? IsTCCOffsetProgrammable() => throw new System.NotImplementedException();
        public float? GetDRAMTemperature() => throw new System.NotImplementedException();
        public float? GetDisplayTemperature() => throw new System.NotImplementedException();

        public float? GetGTMaxTemperature() => throw new System.NotImplementedException();

        public float? GetGTMinTemperature() => throw new System.NotImplementedException();

        public float? GetIPUTemperature() => throw new System.NotImplementedException();

        public float? GetLLCMaxTemperature() => throw new System.NotImplementedException();

        public float? GetLLCMinTemperature() => throw new System.NotImplementedException();
        public float? GetMediaTemperature() => throw new System.NotImplementedException();
        public float? GetNPUTemperature() => throw new System.NotImplementedException();
        public float? GetPCHTemperature() => throw new System.NotImplementedException();
        public float? GetSATemperature() => throw new System.NotImplementedException();
        public float? GetGTTemperature() => throw new System.NotImplementedException();
        public List<(string, float?)> GetCoreTemperatures() => throw new System.NotImplementedException();

        public uint? GetPackageTemperatureBelowOffset() => throw new System.NotImplementedException();


        public List<(string, float?)> GetCoreTemperaturesByOffset(int? tjMax) => throw new System.NotImplementedException();

        /// <summary>
        /// Same catch, log and return-null pattern as the power reader, logged as a register read
        /// failure with only the exception message.
        /// </summary>
        private T? GetValue<T>(Func<T> func)
            where T : struct
        {
            try
            {
                return func();
            }

            catch (Exception ex)
            {
                _log.Error("failed to read register").Trace(ex.Message);
                return null;
            }
        }

    }
}
