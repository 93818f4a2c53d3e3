using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// The extended class of PCI Subsystem Information
/// </summary>
public class PciSubsystemInfoEx
{
    /// <summary>
    /// Identifies the snapshot to the host; the retriever always sets it to "Pcie_0", so every
    /// collection reports under the same item.
    /// </summary>
    public ItemId ItemId { get; init; } = default!;

    /// <summary>
    /// The UTC time that represents when the data associated with the item was collected
    /// </summary>
    public DateTimeOffset CollectionTime { get; init; } = default!;

    /// <summary>
    /// The information detail of PCI Subsystem
    /// </summary>
    public PciSubSystemInfo Info { get; set; } = default!;
}
