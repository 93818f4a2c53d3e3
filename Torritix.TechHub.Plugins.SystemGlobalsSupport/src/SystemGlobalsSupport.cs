/*
 * Turns collected system datatypes into a small set of global properties (form factor, power
 * state, manufacturer, service tag and the modern-standby ACPI flag) and publishes each new value
 * as a JSON string plus its runtime type through PropertyUpdateEvent. The constructor scans
 * methods marked with PropertyParserAttribute to build _parserMap, which maps a datatype id to
 * (property, parser, item id) entries. When the plugin manager reports started plugins, the data
 * manager and collection manager are picked up. Once the data manager reports Initialized,
 * streaming subscriptions are opened, and when the collection manager moves a mapped datatype to
 * Enabled, an initial collection is requested. Both paths end in OnDatatypeAvailable, which caches
 * the latest value per property under a semaphore so GetInitialValueAsync can serve it, and
 * OnStopPlugin tears down subscriptions and the cancellation source.
 */
#region

using System.Reflection;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using DebugEx = Torritix.TechHub.Sdk.Common.Utilities.Helpers.DebugEx;
using FormFactor = Torritix.TechHub.Common.PluginInterfaces.Instrumentation.FormFactor;
using Newtonsoft.Json;
using System.Linq;
#endregion

namespace Torritix.TechHub.Plugins;

/// <summary>
/// PublishedInterface exposes this plugin to other plugins as ISystemGlobalsProvider, and the two
/// PluginRequires entries declare the plugins it depends on, allowing them to be resolved
/// dynamically.
/// </summary>
[DtpPlugin(Id, Name, Description)]
[PluginRequires(Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PluginRequires(Id = "{a7036587-de7b-46a5-a946-647c1916408d}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PublishedInterface(typeof(ISystemGlobalsProvider))]
[DependencyKnownTypes(typeof(ICollectionManager), typeof(IDataManager))]
public class SystemGlobalsSupport : IAgentPlugin, ISystemGlobalsProvider, IInitializationNotificationSupport
{
    #region Agent plugin interface
    /// <summary>
    /// Used to create and register a new plugin instance. This value is used in the interaction with
    /// agent to identify a plugin name
    /// </summary>
    private const string Id = "{02c60b20-a052-4f44-b9a8-c0c42a18253f}";

    /// <summary>
    /// This is the plugin name that is registered in agent. This is how the
    /// logs and the user interface sees the plugin
    /// </summary>
    private const string Name = "System Globals Support Plugin";

    /// <summary>
    /// Static and returned unchanged by GetAgentPluginInfo; its GUID comes from
    /// SystemGlobalsPluginInfo, not from the Id constant used by the DtpPlugin attribute.
    /// </summary>
    private static readonly AgentPluginInfo _agentPluginInfo = new()
    {
        PluginName = Name,
        PluginGuid = SystemGlobalsPluginInfo.Guid,
        PluginVersion = "3.5.13.8973",
        PluginApiVersion = "3.5.13.8973",
        PluginDescription = Description,
        PluginEnabled = true,
    };
    #endregion

    /// <summary>
    /// Log Id used when logging to file.
    /// </summary>
    public const string LogId = "SystGlob";

    /// <summary>
    /// This description is returned when the plugin is queried for meta
    /// information
    /// </summary>
    private const string Description = "Alert subscribers of changes in global state";

    #region Member variables
    private readonly IAgent _agent;
    private readonly IDtpLog _log;
    private readonly DebugEx _debugEx;
    /// <summary>
    /// Set from the latest data manager initialization notification; true only for Initialized.
    /// </summary>
    private bool _dataManagerInitialized;
    /// <summary>
    /// Holds the first IDataManager found in a PluginsStarted event; a later event carrying another
    /// data manager replaces it.
    /// </summary>
    private IDataManager _dataManager;
    /// <summary>
    /// Set from the latest collection manager initialization notification; true only for
    /// Initialized.
    /// </summary>
    private bool _collectionManagerInitialized;
    private ICollectionManager _collectionManager;
    #endregion
    /// <summary>
    /// Chassis types resolved to FormFactor.Desktop; the reserved, other and unknown types are
    /// listed here so they resolve without reaching the warning fallback.
    /// </summary>
    private readonly List<Datatypes.SystemInformation.Types.SystemChassisType> _desktopChassisTypes =
    [
        Datatypes.SystemInformation.Types.SystemChassisType.AdvancedTca,         //  27
        Datatypes.SystemInformation.Types.SystemChassisType.Blade,               //  28
        Datatypes.SystemInformation.Types.SystemChassisType.BladeEnclosure,      //  29
        Datatypes.SystemInformation.Types.SystemChassisType.BusExpansionChassis, //  20
        Datatypes.SystemInformation.Types.SystemChassisType.ChassisTypeReservedId,           //  00
        Datatypes.SystemInformation.Types.SystemChassisType.CompactPci,          //  26
        Datatypes.SystemInformation.Types.SystemChassisType.Desktop,             //  03
        Datatypes.SystemInformation.Types.SystemChassisType.ExpansionChassis,    //  18
        Datatypes.SystemInformation.Types.SystemChassisType.LowProfileDesktop,   //  04
        Datatypes.SystemInformation.Types.SystemChassisType.LunchBox,            //  16
        Datatypes.SystemInformation.Types.SystemChassisType.MainServerChassis,   //  17
        Datatypes.SystemInformation.Types.SystemChassisType.MiniTower,           //  06
        Datatypes.SystemInformation.Types.SystemChassisType.MultiSystemChassis,  //  25
        Datatypes.SystemInformation.Types.SystemChassisType.OtherChassisType,               //  01
        Datatypes.SystemInformation.Types.SystemChassisType.PeripheralChassis,   //  21
        Datatypes.SystemInformation.Types.SystemChassisType.PizzaBox,            //  05
        Datatypes.SystemInformation.Types.SystemChassisType.RackMountChassis,    //  23
        Datatypes.SystemInformation.Types.SystemChassisType.SealedCasePc,        //  24
        Datatypes.SystemInformation.Types.SystemChassisType.SpaceSaving,         //  15
        Datatypes.SystemInformation.Types.SystemChassisType.SubChassis,          //  19
        Datatypes.SystemInformation.Types.SystemChassisType.Tower,               //  07
        Datatypes.SystemInformation.Types.SystemChassisType.IoTgateway,          //  33
        Datatypes.SystemInformation.Types.SystemChassisType.EmbeddedPc,          //  34
        Datatypes.SystemInformation.Types.SystemChassisType.MiniPc,              //  35
        Datatypes.SystemInformation.Types.SystemChassisType.StickPc,             //  36
        Datatypes.SystemInformation.Types.SystemChassisType.UnknownChassisType,             //  02
    ];

    /// <summary>
    /// Chassis types resolved to FormFactor.Laptop; this list is checked before the desktop list,
    /// and the two lists share no entry.
    /// </summary>
    private readonly List<Datatypes.SystemInformation.Types.SystemChassisType> _laptopChassisTypes =
    [
        Datatypes.SystemInformation.Types.SystemChassisType.Convertible, // 31
        Datatypes.SystemInformation.Types.SystemChassisType.Detachable, // 32
        Datatypes.SystemInformation.Types.SystemChassisType.DockingStation, // 12
        Datatypes.SystemInformation.Types.SystemChassisType.HandHeld, // 11
        Datatypes.SystemInformation.Types.SystemChassisType.Laptop, // 09
        Datatypes.SystemInformation.Types.SystemChassisType.Notebook, // 10
        Datatypes.SystemInformation.Types.SystemChassisType.Portable, // 08
        Datatypes.SystemInformation.Types.SystemChassisType.SubNotebook, // 14
        Datatypes.SystemInformation.Types.SystemChassisType.Tablet, // 30
    ];

    /// <summary>
    /// Each PropertyParser method receives the single item whose ItemId equals the attribute's item
    /// id ("System" here) and returns a boxed value, or null to publish nothing. Three parsers read
    /// this same item, so one SystemInformation update can yield up to three properties.
    /// </summary>
    [PropertyParser(GlobalProperty.FormFactor, typeof(Datatypes.SystemInformation), "System")]
    private object? ParseSystemInformationForFormFactor(IDatatypeItem data)
    {
        // Deserializes the item's serialized blob with the generated message parser of the
        // datatype.
        Datatypes.SystemInformation systemInfo = Datatypes.SystemInformation.Parser.ParseFrom(data.SerializedBlob);

        // First check for the all-in-one special case
        if (Datatypes.SystemInformation.Types.SystemChassisType.AllInOne == systemInfo.ChassisType)
        {
            // AllInOne is in neither chassis list, so it has to be handled before the list
            // lookups.
            return FormFactor.AllInOne;
        }

        // Check the sets of chassis types - this saves us multiple queries on the combined set
        if (_laptopChassisTypes.Contains(systemInfo.ChassisType))
        {
            return FormFactor.Laptop;
        }

        if (_desktopChassisTypes.Contains(systemInfo.ChassisType))
        {
            return FormFactor.Desktop;
        }

        // Any chassis type that is in neither list, such as an enum value added later, is logged
        // and falls back to Desktop rather than producing no value.
        _log.Warning($"Unknown chassis type {systemInfo.ChassisType} - Treating it as {FormFactor.Desktop}");

        return FormFactor.Desktop;
    }

    [PropertyParser(GlobalProperty.PowerState, typeof(Datatypes.PowerSource), "AdapterPlug")]
    private object? ParsePowerSourceForPowerState(IDatatypeItem data)
    {
        PowerSource powerSource = PowerSource.Parser.ParseFrom(data.SerializedBlob);

        // Returns the State field unchanged, so subscribers receive that field's own type as the
        // property type.
        return powerSource.State;
    }

    [PropertyParser(GlobalProperty.Manufacturer, typeof(Datatypes.SystemInformation), "System")]
    private object? ParseSystemInformationForManufacturer(IDatatypeItem data)
    {
        Datatypes.SystemInformation systemInfo = Datatypes.SystemInformation.Parser.ParseFrom(data.SerializedBlob);

        // The comparison is case-insensitive through ToUpper, and matches by prefix, so "Torritix
        // Inc." maps to Torritix.
        string manufacturer = systemInfo.Manufacturer.ToUpper();

        if (manufacturer.StartsWith("TORRITIX"))
        {
            return Manufacturer.Torritix;
        }

        // Anything that matches neither prefix, including an empty manufacturer string, falls
        // through to the non-matching value below.
        if (manufacturer.StartsWith("ALIENWARE"))
        {
            return Manufacturer.Alienware;
        }

        return Manufacturer.NonTorritix;
    }

    [PropertyParser(GlobalProperty.ServiceTag, typeof(Datatypes.SystemInformation), "System")]
    private object? ParseSystemInformationForServiceTag(IDatatypeItem data)
    {
        Datatypes.SystemInformation systemInfo = Datatypes.SystemInformation.Parser.ParseFrom(data.SerializedBlob);

        // Returned as is; an empty service tag is still published because only null results are
        // dropped.
        return systemInfo.ServiceTag;
    }

    [PropertyParser(GlobalProperty.MsbAcpiEnabled, typeof(Datatypes.ModernStandbySupportStatus), "MsbAcpiEnabled")]
    private object? ParseSystemInformationForMsbAcpiState(IDatatypeItem data)
    {
        // Reads the item "MsbAcpiEnabled" of the modern standby datatype and publishes its flag
        // directly.
        ModernStandbySupportStatus status = ModernStandbySupportStatus.Parser.ParseFrom(data.SerializedBlob);

        return status.MsbAcpiEnabled;
    }

    #region Lifecycle management
    /// <summary>
    /// Hooks PluginsStarted before the parser map is built, then fills _parserMap by reflection;
    /// the map is only read after construction.
    /// </summary>
    public SystemGlobalsSupport(IAgent agent)
    {
        _agent = agent;
        _log = DtpLog.Create(LogId);

        _debugEx = new(_log);

        // register to start and stop events
        _agent.PluginManager.PluginsStarted += (s, e) =>
        {
            // Both handlers inspect the same ChangedPlugins list, and each returns early when its
            // own manager type is absent from it.
            OnDataManagerStarted(s, e);
            OnCollectionManagerStarted(s, e);
        };

        // Initialize the PropertyParserConfig        
        try
        {
            // Public and non-public instance methods are scanned, so the private parsers above are
            // found; static methods are not.
            var methodsWithAttributes = GetType()
                .GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Select(m => (Method: m, Attr: m.GetCustomAttribute<PropertyParserAttribute>()))
                .Where(p => p.Attr != null);

            foreach ((MethodInfo parser, PropertyParserAttribute attr) in methodsWithAttributes)
            {
                // Get the output type based on the GlobalProperty
                if (!SupportedProperties.PropertyTypes.TryGetValue(attr.Property, out Type? propertyType))
                {
                    // Thrown inside the try, so a property missing from SupportedProperties ends
                    // the scan: entries already added stay in the map, later parsers are skipped,
                    // and the constructor only logs.
                    throw new DtpException(
                        $"{nameof(ISystemGlobalsProvider)} does not contain a type mapping for {attr.Property}");
                }

                // A temporary instance of the datatype class is created only to read its metadata
                // DatatypeId. A type that does not implement IMetadataProvider makes the cast
                // yield null, so the dereference throws into the catch below.
                DatatypeId datatypeId =
                    (Activator.CreateInstance(attr.DatatypeType) as IMetadataProvider<ICollectionDatatypeMetadata>)!.Metadata.DatatypeId;

                // Add to our dictionary
                if (!_parserMap.ContainsKey(datatypeId))
                {
                    _parserMap.Add(datatypeId, []);
                }

                // Several properties can share one datatype. SystemInformation ends up with three
                // entries here (form factor, manufacturer, service tag), all on item "System".
                _parserMap[datatypeId].Add(new(attr.Property, parser, attr.ItemId));
            }
        }
        catch (Exception ex)
        {
            // Construction still succeeds after a failure; the plugin runs with whatever parsers
            // were mapped before it.
            _log.Error("Failed to initialize SystemGlobalsSupport").Debug(ex);
        }
    }

    /// <summary>
    /// Called when agent is about to request the metadata from
    /// the plugin.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return _agentPluginInfo;
    }

    /// <summary>
    /// This method is called by Agent to let teh guest plugin know when it can
    /// start guest-specific components and subscribe to guest-specific events.
    /// At this point agent architecture is fully initialized.
    /// </summary>
    public void OnStartPlugin()
    {
        // Only traces. Discovering the managers and subscribing happen from the PluginsStarted
        // event instead.
        _log.Trace($"Started {nameof(SystemGlobalsSupport)}.");
     }

    /// <summary>
    /// This method is called by Agent to let the plugin know upon Framework
    /// destruction.
    /// </summary>
    public void OnStopPlugin()
    {
        using Disposable __ = new(() => _log.Trace("Exiting OnStopPlugin"));
        // The Disposable declared above logs the exit message when the method returns, including
        // when it throws.
        _log.Trace("Entering OnStopPlugin");

        foreach (KeyValuePair<DatatypeId, IMarshalableDisposable> kvp in _subscriptions)
        {
            try
            {
                // Each subscription is disposed in its own try, so one that throws does not leave
                // the rest open.
                kvp.Value.Dispose();
            }
            catch (Exception ex)
            {
                _log.Warning(ex, $"Subscription of DatatypeId: {kvp.Key} threw while disposing.");
            }
        }
        _subscriptions.Clear();
        // Cancellation comes first so that pending collections and semaphore waits holding this
        // token end. The source is then disposed and the field cleared.
        _cts.Cancel();
        _cts.Dispose();
        _cts = null;
    }
    #endregion

    #region ISystemGlobalsProvider
    /// <summary>
    /// Raised once per extracted value. The args carry the property, the value as JSON and the
    /// value's runtime Type, so a subscriber can deserialize it.
    /// </summary>
    public event EventHandler<PropertyUpdateEventArgs>? PropertyUpdateEvent;

    public async Task<(string, Type)> GetInitialValueAsync(GlobalProperty property, CancellationToken ct)
    {
        // Uses the same semaphore that OnDatatypeAvailable holds while writing, so each (JSON,
        // Type) pair is read whole.
        using (await _initialValuesAccess.DisposableWaitAsync(ct))
        {
            if (!_initialValues.TryGetValue(property, out (string, Type) value))
            {
                // Thrown until at least one value for the property has passed through
                // OnDatatypeAvailable.
                throw new InvalidOperationException($"Property {property} has not been collected yet");
            }

            return value;
        }
     }

    /// <summary>
    /// Called when a datatype becomes available from the subscription. Extract its properties and
    /// safely raise an update event for them.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDatatypeAvailable(object? sender, DatatypeStreamingArg e)
    {
        // Reached from the streaming observer and from both initial-collection paths. Every
        // failure is logged here, so nothing propagates to the caller.
        try
        {
            _log.Verbose($"Start extracting properties for Datatype {e.DatatypeId}");

            // ExtractProperties drops null results, so every value in this loop is non-null.
            IEnumerable<(GlobalProperty property, object value)> extractProperties = ExtractProperties(e.DatatypeId, e.Data);

            // For each new value, raise an update event
            foreach ((GlobalProperty property, object value) in extractProperties)
            {
                try
                {
                    _log.Verbose($"Raising event for {property} with value {value}");
                    // Serialized with default Newtonsoft settings, under which an enum such as
                    // FormFactor.Laptop is written as its number and a string is written quoted.
                    string serialized = JsonConvert.SerializeObject(value);
                    Type type = value.GetType();
                    
                    // The event fires before the cache is updated, so a handler that calls
                    // GetInitialValueAsync during the event still sees the previous cached value.
                    PropertyUpdateEvent.SafeInvoke(
                    this, new PropertyUpdateEventArgs(
                        property, serialized, type)
                );

                    //Keep the latest value as the initial value of this GlobalProperty
                    using (_initialValuesAccess.DisposableWait(_cts.Token))
                    {
                        // Records the property as triggered only when it has no entry yet, which
                        // lets the initial-collection passes skip it later.
                        if (!_initialValueTriggered.ContainsKey(property))
                        {
                            _initialValueTriggered[property] = true;
                        }

                        // The latest value always replaces the cached one.
                        _initialValues[property] = (serialized, type);
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one property is logged, and the loop continues with the next
                    // property.
                    _log.Error("Failed to raise a property update event")
                    .Debug(ex, $"for property {property} with value {value}");
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failed to extract properties")
                                    .Debug(ex, $"Failure extracting properties and raising event for {e.DatatypeId}");
        }
    }

    /// <summary>
    /// Given a datatype and its data, extract the properties defined for that datatype that
    /// are supported by the provider API (other values are just ignored)
    /// </summary>
    /// <param name="datatypeId">Identifies the Datatype given</param>
    /// <param name="data">DatatypeItems from the Datatype</param>
    /// <returns>An enumerable list of property/value pairs</returns>
    private List<(GlobalProperty property, object? value)> ExtractProperties(DatatypeId datatypeId,
        IEnumerable<IDatatypeItem> data)
    {
        List<(GlobalProperty, object? value)> properties = [];

        // A datatype with no parsers returns an empty list, so no event is raised for it.
        if (!_parserMap.TryGetValue(datatypeId, out List<PropertyConfig>? parsers))
        {
            _log.Warning(datatypeId, "No Property Parsers defined.");

            return properties;
        }

        foreach ((GlobalProperty property, MethodInfo parser, ItemId itemId) in parsers)
        {
            // Only the first item whose ItemId matches the configured one is used; items with
            // other ids are ignored by this parser.
            IDatatypeItem? item = data.Where(x => x.ItemId == itemId).FirstOrDefault();

            if (item is null)
            {
                // When an update lacks the configured item, only that property is skipped, while
                // other parsers of the same datatype still run.
                _log.Warning($"Expected item id {itemId} not found");
            }
            else
            {
                // Invokes the private parser on this instance with the matched item as its only
                // argument.
                object? value = parser.SafeInvoke(this, _log, new[] { item });
                // A null result is left out, so OnDatatypeAvailable never serializes a null value.
                if (value != null)
                {
                    properties.Add((property, value));
                }
            }
        }

        return properties;
    }

    private void OnDataManagerStarted(object? sender, PluginsStartedEventArgs e)
    {
        // Find the data manager
        IDataManager? dataManager =
            e.ChangedPlugins.FirstOrDefault(o => o is IDataManager) as IDataManager;

        // PluginsStarted can fire several times. A batch without a data manager keeps any earlier
        // one and warns only while none has been found.
        if (dataManager is null)
        {
            if (_dataManager is null)
            {
                _log.Warning("No IDataManager plugins found yet");
            }

            return;
        }

        _dataManager = dataManager;
        _log.Debug("SystemGlobalsSupport: Found data manager!");

        // Runs off the event thread. It subscribes first and then queries the state, so a
        // transition to Initialized between the two steps is caught by one of them; both can fire,
        // which calls OnDataManagerInitialized twice.
        _ = Task.Run(async () =>
        {
            _dataManager.InitializationStateNotification += (s, isn) =>
            {
                OnDataManagerInitialized(isn.CurrentState);
            };

            // Handle the race condition that the initialization state has
            // already raised before we assign and subscribe to the event
            if ((await _dataManager.GetCurrentInitializationStateAsync()) == InitializationState.Initialized)
            {
                OnDataManagerInitialized(InitializationState.Initialized);
            }
        });
    }

    private void OnDataManagerInitialized(InitializationState state)
    {
        _dataManagerInitialized = state == InitializationState.Initialized;

        // Blocks the calling thread until every subscription has been attempted, or until
        // OnStopPlugin cancels _cts.
        if (_dataManagerInitialized)
        {
            // Subscribe to datatypes of interest
            SubscribeToDatatypesAsync().Wait(_cts.Token);
        }
    }

    private void OnCollectionManagerStarted(object? sender, PluginsStartedEventArgs e)
    {
        // Find the collection manager
        ICollectionManager? collectionManager =
            e.ChangedPlugins.FirstOrDefault(o => o is ICollectionManager) as ICollectionManager;

        if (collectionManager is null)
        {
            if (_collectionManager is null)
            {
                _log.Warning("No ICollectionManager plugins found yet");
            }

            return;
        }

        _collectionManager = collectionManager;
        // Hooked as soon as the collection manager is found, before its initialization completes,
        // so state changes can arrive while it is still initializing.
        _collectionManager.DatatypeStateChanged += OnDatatypeStateChanged;
        _log.Debug("SystemGlobalsSupport: Found collection manager!");
        // Same subscribe-then-query order as for the data manager, so an Initialized state reached
        // before the handler was attached is not missed.
        _ = Task.Run(async () =>
        {
            _collectionManager.InitializationStateNotification += (s, isn) =>
            {
                OnCollectionManagerInitialized(isn.CurrentState);
            };
            // Handle the race condition that the initialization state has
            // already raised before we assign and subscribe to the event
            if ((await _collectionManager.GetCurrentInitializationStateAsync()) == InitializationState.Initialized)
            {
                OnCollectionManagerInitialized(InitializationState.Initialized);
            }
        });
    }

    private void OnCollectionManagerInitialized(InitializationState state)
    {
        // Only records the flag; no collection is started from here.
        _collectionManagerInitialized = state == InitializationState.Initialized;
    }

    /// <summary>
    /// Declared async void as an event handler, so every exception is caught inside; one that
    /// escaped could not be observed by any caller.
    /// </summary>
    private async void OnDatatypeStateChanged(object? sender, DatatypeStateChangedEventArgs e)
    {
        try
        {
            // Only datatypes that have parsers are handled.
            if (!_parserMap.TryGetValue(e.DatatypeId, out List<PropertyConfig>? parsers))
            {
                return;
            }

            // Only need to collect initial value when the datatype becomes available
            if (EnumValidator.IsValid(e.OldState) && e.OldState is not (DatatypeState.Running or DatatypeState.Dormant) || e.NewState != DatatypeState.Enabled)
            {
                // Returns unless NewState is Enabled and OldState is Running, Dormant or not a
                // valid enum value. For example, Dormant to Enabled goes on to collect, while
                // Running to Dormant stops here.
                return;
            }

            foreach (PropertyConfig config in parsers)
            {
                try
                {
                    List<ICollectionDatatypeItem>? collectedItems = null;
                    // The semaphore is held across the collection call, so concurrent state-change
                    // events cannot both collect the same property.
                    using (await _initialValuesAccess.DisposableWaitAsync(_cts.Token))
                    {
                        // Skips a property that already has a true entry, whether it came from an
                        // earlier collection or from streaming.
                        if (_initialValueTriggered.TryGetValue(config.Property, out bool triggered) && triggered)
                        {
                            //This property was already collected successfully once, skip it
                            continue;
                        }

                        // Collects all items of the datatype (ItemId.All), not only the configured
                        // item.
                        collectedItems = await _collectionManager.CollectDatatypeUsingDefaultAgeAsync(
                                          _systemGlobalsAppId,
                                          e.DatatypeId,
                                          ItemId.All, _cts.Token);
                        // Marks the property as triggered so later state changes skip it.
                        _initialValueTriggered.Add(config.Property, true);
                    }

                    _log.Verbose(e.DatatypeId, $"Successfully triggered collecting initial value for {e.DatatypeId}");

                    // Groups the items by ItemId and delivers one streaming arg per group; a null
                    // result delivers nothing. For SystemInformation, the first config's
                    // collection publishes all three properties, so the next two configs are
                    // skipped.
                    var groupedItems = collectedItems?.GroupBy(x => x.ItemId, x => x, (ItemId, Items) => (ItemId, Items)) ?? Enumerable.Empty<(ItemId ItemId, IEnumerable<ICollectionDatatypeItem> Items)>();
                    foreach (var items in groupedItems)
                    {
                        // Called after the semaphore is released, because OnDatatypeAvailable
                        // takes the same semaphore to update the cache.
                        OnDatatypeAvailable(this, new DatatypeStreamingArg(e.DatatypeId, items.ItemId, items.Items));
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    // A failure is logged per property, and the loop moves on to the next config.
                    _log.Error($"Failed to collect an initial value for {config.Property}: {ex}");
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error($"An exception occurred while processing datatype state change for {e.DatatypeId}: {ex}");
        }
    }
    #endregion
#region Datatype Collection / Streaming
    /// <summary>
    /// Subscribes to the datatypes for items of interest and marks the plugin as initialized
    /// once all subscriptions have been attempted.
    /// </summary>
    private async Task SubscribeToDatatypesAsync()
    {
        try
        {
            // One subscription is attempted per (datatype, item) entry, so a datatype with three
            // entries is subscribed three times.
            foreach (DatatypeId datatypeId in _parserMap.Keys)
            {
                foreach ((GlobalProperty _, MethodInfo _, ItemId itemId) in _parserMap[datatypeId])
                {
                    try
                    {
                        // Each subscription gets its own observer, and every observer forwards to
                        // this instance.
                        var observer = new SystemGlobalsObserver(this);
                        IMarshalableDisposable subscription = await _dataManager.SubscribeToDatatypeAsync(_systemGlobalsAppId, datatypeId, itemId, observer, _cts.Token);
                        
                        // _subscriptions is keyed by datatype only. For SystemInformation's three
                        // "System" entries, the first subscription is stored and the other two log
                        // this message.
                        if (!_subscriptions.TryAdd(datatypeId, subscription))
                        {
                            _log.Info($"Subscription already exists for datatype: {datatypeId}");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed subscription is logged with its datatype and item, and the
                        // remaining entries are still attempted.
                        _log.Error("Failed to subscribe SystemGlobals to a datatype").Debug(ex, $"Failed datatype: {datatypeId} on itemId {itemId}");
                    }
                }
            }
        }
        finally
        {
            // The finally block marks the plugin Initialized and notifies listeners even when
            // subscriptions fail or the loop throws.
            _initializationState = InitializationState.Initialized;
            InitializationStateNotification?.Invoke(this, new(_initializationState));
        }
    }

    /// <summary>
    /// Makes up to five passes, 30 seconds apart, and stops at the first pass in which every entry
    /// succeeds. After a fifth failure it still logs "5/5" and waits once more before returning.
    /// </summary>
    private async Task CollectInitialValuesWithRetryAsync()
    {
        int numRetries = 5;
        for (int i = 0; i < numRetries; i++)
        {
            if (await CollectInitialValuesAsync())
            {
                break;
            }
            _log.Trace($"Failed to collect initial values - retrying {i + 1}/{numRetries}");
            await Task.Delay(TimeSpan.FromSeconds(30));
        }
    }
     
    /// <summary>
    /// Returns true only when every parser entry was either already triggered or collected without
    /// an exception.
    /// </summary>
    private async Task<bool> CollectInitialValuesAsync()
    {
        List<bool> collectionResult = [];
        foreach (DatatypeId datatypeId in _parserMap.Keys)
        {
            foreach ((GlobalProperty property, MethodInfo _, ItemId itemId) in _parserMap[datatypeId])
            {
                try
                {
                    // Already-collected properties count as successes, so a retry pass repeats
                    // only the failed entries.
                    if (_initialValueTriggered.TryGetValue(property, out bool triggered) && triggered)
                    {
                        //This property was already collected successfully once, skip it
                        collectionResult.Add(true);
                        continue;
                    }

                    var collectedItems = await _collectionManager.CollectDatatypeUsingDefaultAgeAsync(
                                      _systemGlobalsAppId,
                                      datatypeId,
                                      ItemId.All, _cts.Token);
                    collectionResult.Add(true);
                    // Set before the items are delivered, so the property counts as collected even
                    // if it yields no value.
                    _initialValueTriggered[property] = true;
                    _log.Verbose(datatypeId, $"Successfully triggered collection initial value for {datatypeId}");

                    // Groups the collected items by ItemId so each group reaches
                    // OnDatatypeAvailable as one streaming arg.
                    var groupedItems = collectedItems.GroupBy(x => x.ItemId, x => x, (ItemId, Items) => (ItemId, Items));
                    foreach (var items in groupedItems)
                    {
                        OnDatatypeAvailable(this, new DatatypeStreamingArg(datatypeId, items.ItemId, items.Items));
                    }
                    continue;
                }
                catch
                {
                    string errorMessage = $"Failed to collect initial value for {DatatypeNameResolver.GetName(datatypeId)} with item \"{itemId}\".";
                    _log.Debug(datatypeId, errorMessage);
                }

                collectionResult.Add(false);
                // Any exception from collection or delivery falls through to here and marks the
                // property false, which the next pass retries.
                _initialValueTriggered[property] = false;
                continue;
            }
        }
        // All returns true for an empty list, so an empty parser map counts as success at once.
        return collectionResult.All(x => x);
    }


    #endregion
    #region Member variables
    /// <summary>
    /// A binary semaphore guarding _initialValues and _initialValueTriggered across
    /// OnDatatypeAvailable, OnDatatypeStateChanged and GetInitialValueAsync.
    /// </summary>
    private readonly SemaphoreSlim _initialValuesAccess = new(1, 1);
    /// <summary>
    /// The latest JSON and Type per property, served by GetInitialValueAsync.
    /// </summary>
    private readonly Dictionary<GlobalProperty, (string, Type)> _initialValues = new();
    /// <summary>
    /// True once a property has been collected or delivered; false after a failed collection pass.
    /// </summary>
    private readonly Dictionary<GlobalProperty, bool> _initialValueTriggered = new();
    /// <summary>
    /// Built in the constructor and only read afterwards; it drives subscriptions, extraction and
    /// initial collection.
    /// </summary>
    private readonly Dictionary<DatatypeId, List<PropertyConfig>> _parserMap = new();
    /// <summary>
    /// Becomes Initialized only in the finally block of SubscribeToDatatypesAsync.
    /// </summary>
    private InitializationState _initializationState = InitializationState.NotInitialized;
    /// <summary>
    /// One disposable per datatype, disposed and cleared by OnStopPlugin.
    /// </summary>
    private Dictionary<DatatypeId, IMarshalableDisposable> _subscriptions = new();
    private CancellationTokenSource _cts = new();
    /// <summary>
    /// The client app id passed to both managers for every subscription and collection request.
    /// </summary>
    private readonly ClientAppId _systemGlobalsAppId = new("{91d84f5b-1691-459d-817e-7ddc311a9d05}");
    #endregion

    #region Private utility types
    /// <summary>
    /// Decorates a method that parses datatype items
    /// and converts them into GlobalProperty values we can safely raise updates for
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    private class PropertyParserAttribute : Attribute
    {
        /// <summary>
        /// Runs when GetCustomAttribute is called during the constructor's scan, so an empty item
        /// id throws into that scan's catch.
        /// </summary>
        public PropertyParserAttribute(GlobalProperty property, Type datatypeType, string itemId)
        {
            if (string.IsNullOrEmpty(itemId))
            {
                throw new ArgumentException("A property must select a specific itemId for updates", nameof(itemId));
            }

            Property = EnumValidator.Validate(property);
            DatatypeType = datatypeType;
            // The string item id is wrapped once here and compared with item ItemIds during
            // extraction.
            ItemId = new ItemId(itemId);
        }

        public GlobalProperty Property { get; init; }
        public Type DatatypeType { get; init; }
        public ItemId ItemId { get; init; }
    }

    /// <summary>
    /// Positional record that the loops deconstruct as (property, parser, item id).
    /// </summary>
    private record PropertyConfig(GlobalProperty Property, MethodInfo Parser, ItemId itemId);
    #endregion

    #region IInitializationNotificationSupport

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        // Reports the stored state and never waits; it stays NotInitialized until subscribing has
        // finished.
        return await ValueTask.FromResult(_initializationState);
    }

    #endregion

    /// <summary>
    /// Forwards every streamed update to OnDatatypeAvailable; completion and errors are ignored.
    /// </summary>
    private class SystemGlobalsObserver : IObserver<DatatypeStreamingArg>
    {
        private SystemGlobalsSupport? _systemGlobalsSupport;

        public SystemGlobalsObserver(SystemGlobalsSupport? systemGlobalsSupport)
        {
            _systemGlobalsSupport = systemGlobalsSupport;
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(DatatypeStreamingArg value)
        {
            // When the observer was built with null, updates are dropped.
            _systemGlobalsSupport?.OnDatatypeAvailable(this, value);
        }
    }
}
