/*
 * Exposes memory data to the collection framework through three collection methods. Dynamic and
 * static summaries come from retrievers built in the constructor and are each returned as one item
 * with the fixed id Memory_0. Per-DIMM items are mapped from SMBIOS memory device entries and
 * numbered by list position. OnStart resolves the platform services plugin and initializes the
 * dynamic retriever. Until OnStart has resolved that plugin, the SMBIOS instance handed to
 * MemoryDevice.GetAll is null.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using SmBiosStructure = Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.SmBiosStructure;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{bcf26439-7af0-4a06-bcce-c4524dbbdd83}", "Memory Collector Plugin", "Collect the information of the memory")]
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
public class MemoryCollector : BaseCollectorPlugin
{
    private const string Id = "{bcf26439-7af0-4a06-bcce-c4524dbbdd83}";
    private const string Name = "Memory Collector Plugin";
    private const string LogId = "MemoryCo";
    private const string Description = "Collect the information of the memory";

    private readonly IMemoryDynamicInfoRetriever _dynamicRetriever;
    private readonly IMemoryStaticInfoRetriever _staticRetriever;

    private ICommonPlatformServices? _cps;

    internal const string ErrorMessage = "Failure during the collection of Memory information.";

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="agent"></param>
    public MemoryCollector(IAgent agent) : base(LogId)
    {
        // Both retrievers share the logger from the base class, whose constructor has already run
        // with LogId.
        _dynamicRetriever = new MemoryDynamicInfoRetriever(_log);
        _staticRetriever = new MemoryStaticInfoRetriever(_log);
    }

    /// <summary>
    /// PluginStart event handler
    /// </summary>
    public override void OnStart()
    {
        // Takes the first platform services plugin found. A missing plugin manager or no match
        // leaves _cps null.
        _cps = _agent.PluginManager?.FindPluginsByType<ICommonPlatformServices>(PluginResolution.All).FirstOrDefault();
        // A missing plugin is only logged and start-up continues. DIMM collection then passes a
        // null SMBIOS instance and yields no devices unless the list was already cached.
        if (_cps == null)
        {
            _log.Error(ErrorMessage).Debug("The Common Platform Services plugin could not be resolved.");
        }

        // Runs whether or not platform services were found.
        _dynamicRetriever.Init();
    }
    #region Datatype providers

    /// <summary>
    /// Produce all kinds of Memory information:                     
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [CollectionMethod]
    private List<CollectionDatatypeItem<MemoryDynamicInfo>> CollectDynamicData(ItemId itemId, CancellationToken cancellationToken)
    {
        // Only the wildcard ItemId is accepted, because the result is always the single item
        // Memory_0.
        if (itemId.IsSpecific)
        {
            throw new ArgumentException("Explicit ItemId specification is not supported for datatype: CollectDynamicData", nameof(itemId));
        }

        var memoryDynamicInfo = _dynamicRetriever.GetMemoryDynamicInfo();

        // Item1 of the retriever's tuple is the payload. Item2 fills the third constructor
        // argument, the slot that CollectStaticData fills with CollectionTime.
        return new List<CollectionDatatypeItem<MemoryDynamicInfo>>()
        {
            new CollectionDatatypeItem<MemoryDynamicInfo>(memoryDynamicInfo.Item1, new ItemId($"Memory_0"), memoryDynamicInfo.Item2)
        };
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<MemoryStaticInfo>> CollectStaticData(ItemId itemId, CancellationToken cancellationToken)
    {
        if (itemId.IsSpecific)
        {
            throw new ArgumentException("itemId is not supported in this CollectStaticData", nameof(itemId));
        }

        var memoryStaticInfo = _staticRetriever.GetMemoryStaticInfo();
        // A null result yields an empty list, so callers see no static data instead of an
        // exception.
        if (memoryStaticInfo == null)
        {
            return new List<CollectionDatatypeItem<MemoryStaticInfo>>();
        }
        return new List<CollectionDatatypeItem<MemoryStaticInfo>>()
        {
            new CollectionDatatypeItem<MemoryStaticInfo>(memoryStaticInfo.Info, new ItemId($"Memory_0"), memoryStaticInfo.CollectionTime)
        };
    }

    /// <summary>
    /// Methodology to retrieve the DIMM details
    /// </summary>
    /// <returns>Details of each DIMM</returns>
    private IEnumerable<DimmInfo> GetAllDimmInfo()
    {
        // GetAll caches its list. Every later call therefore reuses the same devices in the same
        // order, which keeps the MemoryDimm_{i} ids stable.
        var all_devices = MemoryDevice.GetAll(_cps?.SmBiosInstance);
        // Channel describes the whole configuration, so it is read once from the first device and
        // copied into every DIMM; with no devices it stays null. The Channel getter does not throw
        // here, because GetAll has just filled the list it requires.
        string? channel = all_devices.FirstOrDefault()?.Channel;

        // Select is lazy, so the DIMM records are built only when the caller enumerates, and again
        // on each enumeration.
        return all_devices.Select((dev) =>
        {
            // Strings are read by byte offset from the device's SMBIOS entry. The tag year has two
            // digits, so 2000 is added. The text form needs both parts: year 23 with week 15 gives
            // "Week 15, Year 2023".
            DimmInfo dimm = new DimmInfo()
            {
                ConfiguredSpeedInMTs = dev.ConfiguredSpeed,
                MemoryType = dev.MemoryType,
                CapacityInBytes = dev.Capacity,
                Location = dev.GetStringByOffset(16),
                Description = "Dimm",
                BankLocator = dev.GetStringByOffset(17),
                Manufacturer = dev.GetStringByOffset(23),
                PartNumber = dev.GetStringByOffset(26),
                SerialNumber = dev.GetStringByOffset(24),
                FormFactor = dev.FormFactor,
                SpeedInMTs = dev.Speed,
                Tag = dev.Tag,
                Channel = channel,
                MinimumVoltage = dev.MinimumVoltage,
                MaximumVoltage = dev.MaximumVoltage,
                ConfiguredVoltage = dev.ConfiguredVoltage,
                ManufacturingYearWeek = dev.Year != null ? new YearWeek { Year = 2000 + dev.Year, WeekofYear = dev.WeekofYear } : null,
                ManufacturingYearWeekString = dev.WeekofYear != null && dev.Year != null ? $"Week {dev.WeekofYear}, Year {2000 + dev.Year}" : null,
                RevisionCode = dev.RevisionCode
            };
            dimm.Name = dimm.Location;
            // Memory types numbered 0x12 or higher halve the rate, so 3200 becomes 1600. Lower
            // types keep the rate unchanged, and a null speed stays null.
            dimm.DRAMFrequencyInMHz = dimm.MemoryType >= 0x12 ? dimm.ConfiguredSpeedInMTs / 2 : dimm.ConfiguredSpeedInMTs;

            dimm.Capability.Add("Memorychip");

            return dimm;
        });
    }

    /// <summary>
    /// Dimms that are currently installed in the system.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [CollectionMethod]
    private List<CollectionDatatypeItem<DimmInfo>> CollectMemoryDevice(ItemId itemId, CancellationToken cancellationToken)
    {
        var dimmInfos = GetAllDimmInfo();

        DateTimeOffset now = DateTimeOffset.UtcNow;
        // All items share one timestamp, and the list index becomes the id, so the third DIMM is
        // MemoryDimm_2.
        var Dimms = dimmInfos.Select((msg, i) => new CollectionDatatypeItem<DimmInfo>(msg, new ItemId($"MemoryDimm_{i}"), now));

        bool isSpecificId = itemId.IsSpecific;
        // With a wildcard id every item passes; with a specific id only the match passes. No match
        // raises ArgumentOutOfRangeException.
        var items = Dimms.Where((item) => !isSpecificId || item.ItemId == itemId).ToList();
        if (isSpecificId && !items.Any())
            throw new ArgumentOutOfRangeException(nameof(itemId));

        return items;
    }

    #endregion
}
