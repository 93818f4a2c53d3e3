/*
 * Reads 32-bit and 64-bit values at a CPU memory-mapped I/O offset through DbUtilApiInvoker. Any
 * nonzero return from the invoker becomes a DtpException whose message carries the hex offset, the
 * reported status and, when available, the calling thread's processor description.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Threading;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>Cpu: memory-mapped I/O reads.</summary>
    public class CpuMmioCaller : ICpuMmioCaller
    {
        private readonly DbUtilApiInvoker _nativeInvoker;

        private bool DbulSuccess(int returnValue) => returnValue == 0;
        
        /// <summary>
        /// Reads the thread's named data slot "ProcessorDescription". When a string was stored
        /// there, messages start with "on &lt;description&gt;: "; otherwise the prefix is empty.
        /// </summary>
        private string _exceptionTitle
        {
            get
            {
                string cpuDesc = Thread.GetData(Thread.GetNamedDataSlot("ProcessorDescription")) as string;
                return cpuDesc == null ? "" : $"on {cpuDesc}: ";
            }
        }
        public CpuMmioCaller(IDtpLog log) 
            => _nativeInvoker = new(log);

        public int ReadCpuMmio32(int offset)
        {
            int cpuValue = 0;
            DBUL_STATUS ret = 0;
            // Success depends only on the return value; ret is used only in the error message.
            // Example: offset 16 prints as 0010h.
            int readCpuRetVal = _nativeInvoker.ReadCpuMmio32(offset, ref cpuValue, ref ret);
            if (!DbulSuccess(readCpuRetVal))
            {
                throw new DtpException($"{_exceptionTitle}{Nameof.PluginName}:{Nameof.DbUtilApiInvoker}.{Nameof.ReadCpuMmio32}(address: {offset:X04}h) returned a bad status: {ret}");
            }

            return cpuValue;
        }

        public long ReadCpuMmio64(int offset)
        {
            long cpuValue = 0;
            DBUL_STATUS ret = 0;
            int readCpuRetVal = _nativeInvoker.ReadCpuMmio64(offset, ref cpuValue, ref ret);
            if (!DbulSuccess(readCpuRetVal))
            {
                throw new DtpException($"{_exceptionTitle}{Nameof.PluginName}:{Nameof.DbUtilApiInvoker}.{Nameof.ReadCpuMmio64}(address: {offset:X04}h) returned a bad status: {ret}");
            }

            return cpuValue;
        }
    }
}
