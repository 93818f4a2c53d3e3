namespace Torritix.TechHub.Datatypes;

using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class BasicBatteryInformation
{
    /// <summary>
    /// This record and the ten below all name "BasicInformation.proto" as their schema source, so
    /// renaming that file means updating every entry. Each one also has its own DatatypeId, and no
    /// two ids here repeat.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{941cc4aa-017b-44aa-bd24-5b86e6a0dbd8}"),
        "BasicBatteryInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Battery information",
        Volatility = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class BasicSystemInformation
{
    /// <summary>
    /// Volatility is set in the object initializer here, not as a constructor argument. The other
    /// inventory types in this file do the same, and all of them use Constant.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{25dfde28-6773-4a5c-9d13-329da8c392b6}"),
        "BasicSystemInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Platform Information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class BasicMonitorInformation
{
    /// <summary>
    /// The third argument is CommonValues.Version1, the same as every other record in this file.
    /// Changing it here alone would leave this type out of step with the rest of the schema file.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{f8b9c345-f55a-4f2c-8211-cc6ff4128bcc}"),
        "BasicMonitorInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Monitor information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class CpuInformation
{
    /// <summary>
    /// The name string matches the class name exactly. Keep them together when renaming, because
    /// the string is passed separately and is not taken from the type.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{fd430ece-7c42-4be9-ab40-8a768bda1cd4}"),
        "CpuInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General CPU information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class GraphicsController
{
    /// <summary>
    /// This is categorized as HardwareInventory, like every type in this file except
    /// OsConfigInformation.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{d80f01f1-863b-4366-9332-18ffb821906b}"),
        "GraphicsController",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General information about the Graphics Controller",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class MemoryInformation
{
    /// <summary>
    /// MemoryInformation and MemoryModules are separate datatypes with separate ids, even though
    /// both describe memory.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{ad1c1b0e-2e2a-4830-a9af-dbed18e183ec}"),
        "MemoryInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Memory information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class MemoryModules
{
    /// <summary>
    /// MemoryModules has no "Information" suffix, and its name string keeps that form.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{a9a128b8-a8f3-48b7-8a46-c49698971d0b}"),
        "MemoryModules",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "Memory Modules",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class OperatingSystemInformation
{
    /// <summary>
    /// This is filed under HardwareInventory even though it describes the operating system. The OS
    /// configuration record below is the one that uses SystemConfiguration.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{acee5a0a-4ceb-4de8-9336-ebf4578e95c7}"),
        "OperatingSystemInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Operating System information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class StorageInformation
{
    /// <summary>
    /// This id is written in uppercase hex, while the earlier ones are lowercase. Both forms are
    /// passed as-is to DatatypeId.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{6B945B3B-2AE2-4BD9-BE93-54BBC910A5AC}"),
        "StorageInformation",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "General Storage information",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class StorageVolume
{
    /// <summary>
    /// StorageVolume has its own id, separate from StorageInformation.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{F91E11E7-E7C9-4054-A892-0F4A9B50B62A}"),
        "StorageVolume",
        CommonValues.Version1,
        CommodityType.HardwareInventory,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "Storage Volume",
        Volatility  = Volatility.Constant,
    };
}

/// <content>
/// Add metadata to the generated several classes representing datatypes.
/// </content>
public partial class OsConfigInformation
{
    /// <summary>
    /// This is the only record in this file that uses CommodityType.SystemConfiguration rather than
    /// HardwareInventory.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{B9CEE05B-ECD8-45C7-9814-929BEE3C3185}"),
        "OsConfigInformation",
        CommonValues.Version1,
        CommodityType.SystemConfiguration,
        "BasicInformation.proto",
        DatatypeState.Production)
    {
        Description = "OS-specific user configuration info",
        Volatility  = Volatility.Constant,
    };
}
