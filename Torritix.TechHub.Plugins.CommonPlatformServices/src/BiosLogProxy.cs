/*
 * Offers BIOS log operations: design power, listing logs by type, clearing, and reading or writing
 * progress codes. Each method sends its name and arguments to Execute on the handler at the given
 * node, with WMI, software SMI and EC MMIO instances. The first returned object is cast to the
 * method's return type, and an empty result makes First throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    [SupportedOSPlatform("windows")]
    public class BiosLogProxy : BaseProxy, IBiosLog
    {
        /// <summary>
        /// One log goes to all three instances; the WMI and software SMI ones are the same
        /// A3CallerBiosLog type, each wrapping a different caller from the method set.
        /// </summary>
        public BiosLogProxy(IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog log) :
            base(new DataRetrieverInstanceSet()
            {
                WmiInstance = new A3CallerBiosLog(methodSet.WmiCaller, log),
                SwSmiInstance = new A3CallerBiosLog(methodSet.SwSmiCaller, log),
                ECMmioInstance = new EcMmioBiosLog(methodSet.EcMmioCaller, log)
            }, handlers)
        {
        }

        /// <inheritdoc/>
        public ushort GetDesignPower() => (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(GetDesignPower)).First();

        /// <inheritdoc/>
        public List<IBiosLogInstance> EnumerateBiosLogByType(BiosLogType type) => (List<IBiosLogInstance>)Handlers.Value.Execute(Handlers, Instances, nameof(EnumerateBiosLogByType), type).First();

        /// <inheritdoc/>
        public bool ClearBiosLog() => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(ClearBiosLog)).First();

        /// <inheritdoc/>
        public List<ushort> GetProgressCode(bool current = false, bool pwrEvent = false) => (List<ushort>)Handlers.Value.Execute(Handlers, Instances, nameof(GetProgressCode), current, pwrEvent).First();

        /// <inheritdoc/>
        public bool SetProgressCode(int index, ushort setCode) => (bool)Handlers.Value.Execute(Handlers, Instances, nameof(SetProgressCode), index, setCode).First();        
    }
}
