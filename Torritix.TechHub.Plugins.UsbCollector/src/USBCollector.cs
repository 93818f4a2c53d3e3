/*
 * Exposes the USB data from UsbRetriever as a collector plugin: each call collects the whole tree
 * again, then returns every root hub item for an all-items request, or only the items whose ItemId
 * equals the requested one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;


#pragma warning disable 1591

#nullable enable
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    ///     Represents a USB Collector
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class UsbCollector : BaseCollectorPlugin
    {
        private const string Id = "{587a1074-e3b8-4455-beb6-82322ef6af34}";
        private const string Name = "USB Collector Plugin";
        private const string LogId = "UsbColl";
        private const string Description = "Collect USB data";

        private readonly IUsbRetriever _retriever;

        /// <summary>
        /// Shared with UsbRetriever, which logs it as the error text for its collection failures.
        /// </summary>
        internal const string ErrorMessage = $"Failure during the collection of USB Data.";

        /// <inheritdoc />
        public UsbCollector(IAgent agent) : base(LogId) => _retriever = new UsbRetriever(_log);

        [CollectionMethod]
        private List<CollectionDatatypeItem<Datatypes.UsbData>> CollectUSBData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            // Item ids have the form UsbPort_ plus the trimmed, uppercased root hub instance id,
            // so a specific request must match that form exactly.
            var usbDataExList = _retriever.GetAllUSBData();
            if (usbDataExList == null)
            {
                return new List<CollectionDatatypeItem<Datatypes.UsbData>>();
            }

            if (itemId.IsAll)
            {
                return usbDataExList.Select(usb => new CollectionDatatypeItem<Datatypes.UsbData>(usb.Data, usb.ItemId, usb.CollectionTime)).ToList();
            }

            var result = usbDataExList
                .Where(usb => usb.ItemId.Equals(itemId))
                .Select(usb => new CollectionDatatypeItem<Datatypes.UsbData>(usb.Data, usb.ItemId,
                    usb.CollectionTime)).ToList();

            // An id matching no root hub throws rather than returning an empty list.
            if (!result.Any())
            {
                // This is an invalid itemId
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return result;
        }
    }
}
