/*
 * Reads the transmission tuning values from one configuration key, falling back to defaults
 * declared on each property's attribute. Initialize must run first: it applies a one-time cleanup
 * of that key and recreates the key if needed. It then records every attribute default and starts
 * watchers for watched properties. The getters read the live value on each access, so changes take
 * effect without a restart. A watcher raises RuntimeConfigurationChanged with the property name.
 * Dispose releases the watchers still held.
 */
using System.Reflection;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using ApplicationContracts = Torritix.TechHub.Sdk.Common.ApplicationContracts;

namespace Torritix.TechHub.Transmission;

internal class TransmissionSettings : DebugExProperty, IDisposable
{
    /// <summary>
    /// Key in the persistent store whose presence marks the one-time cleanup in ApplyHotfix1 as
    /// done; the text is used only as a key.
    /// </summary>
    private const string Hotfix1AppliedFlag = "92850edf-1cc9-4160-bdb7-e98c5c5ffefb";

    /// <summary>
    /// Every read, create, delete and watch in this class targets this single key.
    /// </summary>
    private readonly string _transmissionConfigurationKey;

    private readonly IDtpLog _log;

    private readonly IPersistentStore _persistentStore;

    private readonly IConfigurationManager _configurationManager;

    private bool _initialized;

    public delegate bool RuntimeConfigurationChangedCallback(string name);

    public virtual event RuntimeConfigurationChangedCallback? RuntimeConfigurationChanged;

    /// <summary>
    /// Fallback routing used when no routing value is stored or it is blank; it holds one entry.
    /// </summary>
    private readonly Dictionary<ClientAppId, Transmitter> _transmitterConfiguration = new()
                                                                                     {
                                                                                         { ApplicationContracts.ApplicationGuid("DDVLite"), Transmitter.Bradaza }
                                                                                     };

    /// <summary>
    /// Watch handles keyed by property name, disposed in Dispose; an entry is removed when a change
    /// callback's event invocation returns true.
    /// </summary>
    private Dictionary<string, IDisposable> _registryWatchHandles = new();

    /// <summary>
    /// Filled by Initialize from the attributes, so getters reading an absent value before
    /// Initialize throw "No default exists".
    /// </summary>
    private Dictionary<string, object> _defaultValues = new();

    public TransmissionSettings(IConfigurationManager configurationManager, IPersistentStore persistentStore, IDtpLog log) : base(log)
    {
        _log                           = log;
        _persistentStore               = persistentStore;
        _configurationManager          = configurationManager;
        _transmissionConfigurationKey = Path.Join("HKEY_LOCAL_MACHINE\\SOFTWARE\\Torritix\\DTP.Transmission", "Configuration");
    }

    public virtual void Initialize()
    {
        // Locking the shared configuration manager keeps two concurrent callers from both running
        // the cleanup and registering duplicate watchers; the second caller sees _initialized and
        // returns.
        lock(_configurationManager)
        {
            if(_initialized)
            {
                return;
            }

            try
            {
                // Runs before the key is recreated, so a deleted old key is replaced by an empty
                // one in the same call.
                ApplyHotfix1();

                if(!_configurationManager.ExistsKey(_transmissionConfigurationKey))
                {
                    _configurationManager.CreateKey(_transmissionConfigurationKey);
                }

                // Reflects over public properties of the runtime type and keeps only those
                // carrying ConfigurationPropertyAttribute, pairing each with its attribute.
                foreach(var (property, attribute) in GetType()
                                                    .GetProperties()
                                                    .Select(p => (p,
                                                                  (ConfigurationPropertyAttribute?) p.GetCustomAttributes(false)
                                                                                                     .FirstOrDefault(x => x is ConfigurationPropertyAttribute)))
                                                    .Where(x => x.Item2 != null))
                {
                    if(attribute == null)
                    {
                        throw new InvalidOperationException($"Configuration property {property.Name} has no ConfigurationPropertyAttribute");
                    }
                    
                    if(attribute.DefaultValue == null)
                    {
                        // A watched property needs a default so its getter can still answer after
                        // the value is removed.
                        if(attribute.Watch)
                        {
                            throw new InvalidOperationException($"Cannot watch property {property.Name} without a default value");
                        }
                    }
                    else
                    {
                        _defaultValues[property.Name] = attribute.DefaultValue;

                        // Watchers are only registered for values already present in the key; a
                        // watched property with no stored value gets no watcher.
                        if(_configurationManager.GetValue(_transmissionConfigurationKey, property.Name) != null && attribute?.Watch == true)
                        {
                            try
                            {
                                var registryWatchHandle = RegisterWatcher(property.Name, attribute.DefaultValue);

                                _registryWatchHandles.Add(registryWatchHandle.Key, registryWatchHandle.Value);
                            }
                            catch(Exception ex)
                            {
                                // A failed watcher is logged and skipped, so initialization still
                                // completes without live updates for that property.
                                _log.Error(ex, $"Failed to watch property {property.Name}");
                            }
                        }
                    }
                }

                // Set only after the loop succeeds, so an exception leaves the object
                // uninitialized and the next call retries everything.
                _initialized = true;
            }
            catch(Exception)
            {
                throw;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal class ConfigurationPropertyAttribute : Attribute
    {
        /// <summary>
        /// DefaultValue is stored and later returned by direct cast, so its runtime type must match
        /// what the getter asks for: string for the TimeSpan and enum properties, int for the
        /// counts.
        /// </summary>
        public bool Watch { get; init; } = false;

        public object DefaultValue { get; init; }
    }

    private void ApplyHotfix1()
    {
        // Once the marker exists, later runs never touch the key again, even in a new process.
        if(_persistentStore.ContainsKey(Hotfix1AppliedFlag))
        {
            return;
        }

        _log.Info("Applying TransmissionSettings Hotfix 1");

        try
        {
            if(_configurationManager.ExistsKey(_transmissionConfigurationKey))
            {
                _configurationManager.DeleteKey(_transmissionConfigurationKey);
            }

            // Written after the delete, so if deletion throws the marker stays unset and the
            // cleanup is attempted again on the next Initialize.
            _persistentStore.SetValue(Hotfix1AppliedFlag, true);

            _log.Info("TransmissionSettings Hotfix 1 applied");
        }
        catch(Exception ex)
        {
            _log.Error(ex, "Failed to delete old transmission configuration from the registry.");
        }
    }

    [ConfigurationProperty(Watch = true, DefaultValue = "00:05:00")]
    public virtual TimeSpan QueueInterval
    {
        get
        {
            // The stored text is parsed on every read; the default "00:05:00" gives five minutes,
            // and unparseable text makes TimeSpan.Parse throw.
            return TimeSpan.Parse(GetValueByName<string>(nameof(QueueInterval)));
        }
    }

    [ConfigurationProperty(DefaultValue = "00:00:10")]
    public virtual TimeSpan ImmediateRetryInterval
    {
        get
        {
            return TimeSpan.Parse(GetValueByName<string>(nameof(ImmediateRetryInterval)));
        }
    }

    [ConfigurationProperty(DefaultValue = 25)]
    public virtual int ImmediateMaxRetryCount
    {
        get
        {
            // The stored value is cast directly, so it must already be a boxed int; no conversion
            // from text happens here.
            return GetValueByName<int>(nameof(ImmediateMaxRetryCount));
        }
    }

    [ConfigurationProperty(DefaultValue = "00:05:00")]
    public virtual TimeSpan TimeSpanBucketSize
    {
        get
        {
            return TimeSpan.Parse(GetValueByName<string>(nameof(TimeSpanBucketSize)));
        }
    }

    [ConfigurationProperty(DefaultValue = 50)]
    public virtual int BucketMaxTduCount
    {
        get
        {
            return GetValueByName<int>(nameof(BucketMaxTduCount));
        }
    }

    [ConfigurationProperty(DefaultValue = 25)]
    public virtual int MaxRetryCount
    {
        get
        {
            return GetValueByName<int>(nameof(MaxRetryCount));
        }
    }

    [ConfigurationProperty]
    public virtual Dictionary<ClientAppId, Transmitter>? TransmitterRoutingConfiguration
    {
        get
        {
            // This property has no default, so an absent value reads as null and then as empty,
            // choosing the built-in routing.
            var routingConfiguration = GetNullableValueByName<string>(nameof(TransmitterRoutingConfiguration)) ?? "";

            if(string.IsNullOrWhiteSpace(routingConfiguration))
            {
                return _transmitterConfiguration;
            }

            // Stored text must be a JSON object mapping app ids to transmitter values; a JSON null
            // throws, while malformed text fails inside the deserializer.
            var configuration = JsonConvert.DeserializeObject<Dictionary<ClientAppId, Transmitter>>(routingConfiguration) ?? throw new
                                    InvalidOperationException("Failed to interpret the registry dictionary");

            return configuration;
        }
    }

    [ConfigurationProperty(DefaultValue = "111111111111111111111111")]
    public virtual int[] AllowedUploadHours
    {
        get
        {
            string value = GetValueByName<string>(nameof(AllowedUploadHours));

            // A mask with no '1' would allow no hour at all, so it is replaced by the all-ones
            // default, giving hours 0 to 23.
            if(!value.Contains("1"))
            {
                value = (string)_defaultValues[nameof(AllowedUploadHours)];
            }
            
            // Each character position is an hour: '0' means blocked and any other character
            // allowed. For example, "000011110000000000000000" yields [4, 5, 6, 7].
            return value.
                   Select((digit, index) => (digit: digit == '0' ? 0 : 1, index)).
                   Where(x => x.digit == 1).
                   Select(x => x.index).
                   ToArray();
        }
    }

    [ConfigurationProperty(DefaultValue = "DotnetApi")]
    public virtual INetworkHelper.AvailabilityCheckStrategy NetworkCheckStrategy
    {
        get
        {
            // Parsing ignores case; an unknown or empty name falls back to DotnetApi instead of
            // throwing.
            if(!Enum.TryParse(GetValueByName<string>(nameof(NetworkCheckStrategy)), true, out INetworkHelper.AvailabilityCheckStrategy value))
            {
                return INetworkHelper.AvailabilityCheckStrategy.DotnetApi;
            }

            return value;
        }
    }

    [ConfigurationProperty(DefaultValue = 100)]
    public virtual int HighWatermark
    {
        get
        {
            return GetValueByName<int>(nameof(HighWatermark));
        }
    }

    [ConfigurationProperty(DefaultValue = 25)]
    public virtual int LowWatermark
    {
        get
        {
            return GetValueByName<int>(nameof(LowWatermark));
        }
    }

    public virtual void Dispose()
    {
        // Only handles still in the dictionary are disposed; null entries are skipped.
        _registryWatchHandles.ForEach(kvp =>
                                      {
                                          kvp.Value?.Dispose();
                                      });
    }

    private T GetValueByName<T>(string name)
    {
        var value = _configurationManager.GetValue(_transmissionConfigurationKey, name);

        if(value == null)
        {
            if (!_defaultValues.TryGetValue(name, out var defaultValue))
            {
                throw new InvalidOperationException($"No default exists for {name}");
            }

            // A default of the wrong type for T throws InvalidCastException here.
            return (T)defaultValue;
        }

        return (T)value;
    }

    private T? GetNullableValueByName<T>(string name) where T: class
    {
        var value = _configurationManager.GetValue(_transmissionConfigurationKey, name);

        if(value == null)
        {
            // The as-cast turns a value of another type into null instead of throwing.
            return _defaultValues.TryGetValue(name, out var defaultValue) ? defaultValue as T : null;
        }

        return value as T;
    }

    private KeyValuePair<string, IDisposable> RegisterWatcher(string valueName, object defaultValue)
    {
        return new KeyValuePair<string, IDisposable>(valueName,
                                                     _configurationManager.Watch(_transmissionConfigurationKey,
                                                                             valueName,
                                                                             (_, _, _) =>
                                                                             {
                                                                                 // The callback's arguments are ignored; listeners
                                                                                 // get only the property name, and a true result
                                                                                 // drops the handle from the dictionary.
                                                                                 if(RuntimeConfigurationChanged?.SafeInvoke<bool>(valueName) == true)
                                                                                 {
                                                                                     _registryWatchHandles.Remove(valueName);
                                                                                 }
                                                                             }));

    }
}
