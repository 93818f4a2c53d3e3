/*
 * Retrieves BIOS log entries from the embedded controller over MMIO, sending one request per entry
 * index. Each reply is wrapped in an EcMmioBiosLogInstance that holds the log type, the index and
 * the raw bytes. EcMmioBiosLog only accepts log types whose byte value is also a defined
 * controller sub-command.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Properties;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Plain holder for one retrieved entry, storing the buffer as passed in.
    /// </summary>
    public class EcMmioBiosLogInstance : IBiosLogInstance
    {
        public EcMmioBiosLogInstance(BiosLogType type, int index, byte[] buffer)
        {
            this.Type = type;
            this.Index = index;
            this.RawBuffer = buffer;
        }
        public BiosLogType Type { get; init; }

        public int Index { get; init; }

        public byte[] RawBuffer { get; init; }
    }

    public class EcMmioBiosLog : IBiosLog
    {
        private readonly IMmioCaller _caller;
        private readonly IDtpLog _log;
        public EcMmioBiosLog(IMmioCaller caller, IDtpLog log)
        {
            this._log = log;
            this._caller = caller;
        }
        public bool ClearBiosLog()
        {
            throw new NotImplementedException();
        }

        public List<IBiosLogInstance> EnumerateBiosLogByType(BiosLogType type)
        {
            // The type's byte value is sent as the sub-command, so it must be a defined SubCmd
            // member. Any other type throws NotImplementedException before a request is sent.
            if (!Enum.IsDefined(typeof(EcMmioBiosLogHelper.SubCmd), (byte)type))
            {
                throw new NotImplementedException();
            }
            var logInstanceList = new List<IBiosLogInstance>();

            try
            {
                // Indexes 0 through 253 are requested in order, each with the payload [type,
                // index].
                foreach (byte index in Enumerable.Range(0, 254))
                {
                    MmioBuffer info = EcMmioBiosLogRequest.SendBiosLogRetrievalRequest(this._caller, [(byte)type, index]);
                    var logInstance = new EcMmioBiosLogInstance(type, index, info.Data.Data);
                    logInstanceList.Add(logInstance);
                }
            }
            catch (NullReferenceException retrievalEx)
            {
                // A null reference during retrieval is rethrown as
                // RetrievalMethodNullResultException, with the original exception as its inner
                // exception. This clause must stay before the general catch.
                throw new RetrievalMethodNullResultException(Resources.MSGEN_MMIO_Error_Init_EcMmio, retrievalEx);
            }
            catch (Exception)
            {
                // Any other failure stops enumeration without rethrowing. The number of entries
                // reached is logged at debug level, and the partial list is returned.
                MethodBase? me = MethodBase.GetCurrentMethod();
                this._log?.Debug($"{me!.Name} enumerate {logInstanceList.Count} log entries in log type {type}");
            }

            return logInstanceList;
        }

        public List<ushort> GetProgressCode(bool current = false, bool pwrEvent = false)
        {
            throw new NotImplementedException();
        }

        public bool SetProgressCode(int index, ushort setCode)
        {
            throw new NotImplementedException();
        }
    }
}
