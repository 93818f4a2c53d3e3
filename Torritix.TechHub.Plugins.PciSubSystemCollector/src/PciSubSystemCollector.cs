/*
 * Registers the PCI subsystem collector as a plugin and answers each collection request by calling
 * PciDeviceRetriever for a fresh snapshot. The constructor wires the retriever to the plugin's
 * log. The collection method accepts only non-specific item IDs and wraps the retriever's Info,
 * ItemId and CollectionTime in a single list item.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// The plugin of PCI subsystem collector
/// </summary>

[DtpPlugin("{ce5da621-2b80-422a-be24-f5e1e4995153}", "PCI Subsystem Collector Plugin", "Collect the information of the PCI subsystem")]
public class PciSubSystemCollector : BaseCollectorPlugin
{
    private const string Id = "{ce5da621-2b80-422a-be24-f5e1e4995153}";
    private const string Name = "PCI Subsystem Collector Plugin";
    private const string LogId = "PciColl";
    private const string Description = "Collect the information of the PCI subsystem";
    private readonly IPciDeviceRetriever _retriever;
    internal const string ErrorMessage = "Failure during the collection of Pci Subsystem information.";

    /// <summary>
    /// Constructor
    /// </summary>
    public PciSubSystemCollector(IAgent agent) : base(LogId)
    {
        // Hands the inherited _log to the retriever, so its failures appear in this plugin's log.
        _retriever = new PciDeviceRetriever(_log);
    }

    /// <summary>
    /// Used to specify the <see cref="Torritix.TechHub.Common.IDataProvider.CollectAsync(ItemId,CancellationToken)"/>
    /// method that will collect data contained in the <see cref="PciSubsystemInfoEx"/> type.
    /// </summary>
    [CollectionMethod]
    private List<CollectionDatatypeItem<PciSubSystemInfo>> CollectPciSubSystemInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        // Only the whole subsystem can be collected; a request for a specific item is rejected
        // before any enumeration runs.
        if (itemId.IsSpecific)
        {
            throw new UnsupportedItemIdException("itemId is not supported in this CollectPciSubSystemInfo");
        }
        var data = _retriever.GetPciSubSystemInfo();
        return data != null ? [new(data.Info, data.ItemId, data.CollectionTime)]
                        : [];
    }
}
