/*
 * Exposes printer inventory as a collector plugin. The constructor builds a PrinterRetriever over
 * the plugin's log. The collection method asks the retriever for every printer and wraps each
 * result as a CollectionDatatypeItem, returning either all of them or only those whose ItemId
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
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{cceb76cb-81be-499b-9df5-fff64792143e}", "Printer Collector Plugin",
	"Collect the information of Printer")]
public class PrinterPlugin : BaseCollectorPlugin
{
    private const string Id = "{cceb76cb-81be-499b-9df5-fff64792143e}";
    private const string Name = "Printer Collector Plugin";
    private const string LogId = "Printer";
    private const string Description = "Collect the information of Printer";

    private readonly IPrinterRetriever _retriever;

    /// <summary>
    /// Shared with PrinterRetriever, which logs this text as the error line before each debug
    /// detail.
    /// </summary>
    internal const string ErrorMessage = "Failure during the collection of Printer information.";

    public PrinterPlugin(IAgent agent)
        : base(LogId)
    {
        _retriever = new PrinterRetriever(_log);
    }

    /// <summary>
    ///     Collect all Printer data info
    /// </summary>
    /// <param name="itemId">
    ///     item id is used to retrieve printer data item
    /// </param>
    /// <returns>All Printer data</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    ///     Thrown when no printer matches the given item id
    /// </exception>
    [CollectionMethod]
    private List<CollectionDatatypeItem<PrinterData>> CollectPrinterData(ItemId itemId,
        CancellationToken cancellationToken)
    {
        // The retriever queries every printer on each call, with no caching here. A WMI query that
        // returns nothing reaches this method as the retriever's NotSupportedException rather than
        // as an empty list.
        List<PrinterDataEx>? printerDataList = _retriever.GetAllPrinterData();
        if (printerDataList == null) return new List<CollectionDatatypeItem<PrinterData>>();

        if (itemId.IsAll)
            return printerDataList.Select(printerData =>
                    new CollectionDatatypeItem<PrinterData>(printerData.Data, printerData.ItemId,
                        printerData.CollectionTime))
                .ToList();

        // Retrieved ids are "Printer_" plus the WMI DeviceID, so a request for "Printer_Office"
        // keeps only the printer whose DeviceID is "Office".
        List<CollectionDatatypeItem<PrinterData>> printerDataItems = printerDataList.Where(printerData =>
                printerData.ItemId == itemId)
            .Select(printerData =>
                new CollectionDatatypeItem<PrinterData>(printerData.Data, printerData.ItemId,
                    printerData.CollectionTime))
            .ToList();

        // A specific id that matches nothing is an error rather than an empty result, unlike the
        // all-items case.
        if (!printerDataItems.Any()) throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");

        return printerDataItems;
    }
}
