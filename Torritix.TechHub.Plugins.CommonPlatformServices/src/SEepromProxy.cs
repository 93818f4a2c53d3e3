namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Provides a proxy for accessing and managing SEEPROM (Secure Electrically Erasable Programmable Read-Only Memory)
    /// through various data retrieval methods such as WMI and SW SMI.
    /// Supports operations like retrieving reserved block size, page size, and reading specific SEEPROM pages.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class SEepromProxy : BaseProxy, ISEeprom
    {
        /// <summary>
        /// The WMI and SW SMI slots are filled here, and each wrapper receives the same logger.
        /// </summary>
        public SEepromProxy(
            IDataRetrieverMethodsSet methodSet,
            LinkedListNode<BaseDataRetrieveRequestHandler> handlers,
            IDtpLog log) : base(new DataRetrieverInstanceSet
                               {
                                   WmiInstance = new A3CallerSEeprom(methodSet.WmiCaller, log),
                                   SwSmiInstance = new A3CallerSEeprom(methodSet.SwSmiCaller, log),
                               }, handlers)
        {

        }


        public ushort GetSEepromReservedBlockSize()
        {
            // The size values are unboxed as ushort. A null or differently typed first result
            // throws, and so does an empty result sequence.
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(GetSEepromReservedBlockSize)).First();
        }

        public ushort GetSEepromPageSize()
        {
            return (ushort)Handlers.Value.Execute(Handlers, Instances, nameof(GetSEepromPageSize)).First();
        }

        public BitArray ReadSEepromPage(ushort page)
        {
            // The page number is forwarded without checking it against the page or reserved block
            // size. The page data comes back as a BitArray, and a null result is passed through to
            // the caller.
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(ReadSEepromPage), page).First();
        }
    }
}
