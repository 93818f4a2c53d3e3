/*
 * Forwards miscellaneous platform operations, such as device ID and status queries, one-time boot
 * selection, installed-item checks and hardware SMI control, to the handler at the supplied node
 * with WMI and SW SMI backends. Both backends are built with the same logger. Getters cast the
 * first item of the handler's result to the declared type. Disable and restore of hardware SMIs
 * are separate calls with no state kept here, so pairing them is left to the caller.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Provides a proxy for performing a variety of platform-specific operations and device state retrieval tasks.
    /// This class acts as a bridge between the application and underlying WMI or SW SMI-based interfaces,
    /// enabling advanced functionalities like device ID retrieval, status checks, and hardware SMI management.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class MiscProxy : BaseProxy, Interfaces.IMisc
    {
        /// <summary>
        /// Only the WMI and SW SMI slots of the instance set are filled here.
        /// </summary>
        public MiscProxy(IDataRetrieverMethodsSet methodSet, LinkedListNode<BaseDataRetrieveRequestHandler> handlers, IDtpLog log) : base(new DataRetrieverInstanceSet
                                                                                                                                                             {
                                                                                                                                                                 WmiInstance = new A3CallerMisc(methodSet.WmiCaller, log),
                                                                                                                                                                 SwSmiInstance = new A3CallerMisc(methodSet.SwSmiCaller, log),
                                                                                                                                                             }, handlers)
        {
        }

        public void DisableHardwareSMIs()
        {
            // The proxy does not record that SMIs were disabled, so a matching RestoreHardwareSMIs
            // call must come from the caller, even when later steps fail.
            Handlers.Value.Execute(Handlers, Instances, nameof(DisableHardwareSMIs));
        }

        public int GetDeviceIdAndVendorId(int deviceType, bool deviceId = false)
        {
            // Both arguments are always forwarded in this order, so when deviceId is left out the
            // handler still receives false as the second argument.
            return (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDeviceIdAndVendorId), deviceType, deviceId).First();
        }

        public int GetDeviceStatus(int deviceType)
        {
            return (int)Handlers.Value.Execute(Handlers, Instances, nameof(GetDeviceStatus), deviceType).First();
        }

        public void RestoreHardwareSMIs()
        {
            Handlers.Value.Execute(Handlers, Instances, nameof(RestoreHardwareSMIs));
        }

        public bool SetOneTimeBootDevice(BootDevice bootDevice)
        {
            // The bool unbox throws if the first item is null or of another type, so a failed
            // handler result does not silently read as false.
            return (bool)Handlers.Value.Execute(Handlers, Instances, nameof(SetOneTimeBootDevice), bootDevice).First();
        }

        public List<InstalledItemStatus> InstalledItemStatusCheck()
        {
            // A reference cast returns the handler's own list object rather than a copy, and a
            // null first item comes back as null.
            return (List<InstalledItemStatus>)Handlers.Value.Execute(Handlers, Instances, nameof(InstalledItemStatusCheck)).First();
        }

        public ushort? RevisionCheck()
        {
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(RevisionCheck)).First();
        }
    }
}
