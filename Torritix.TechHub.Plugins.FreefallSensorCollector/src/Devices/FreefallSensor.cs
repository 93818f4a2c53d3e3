using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using Windows.Foundation;
using Windows.Foundation.Metadata;

namespace Torritix.TechHub.Devices;

/// <summary>
/// Represents a Free Fall Detection sensor (ICustomSensor) present in Windows plug and play
/// </summary>
[SupportedOSPlatform("windows")]
internal class FreefallSensor : DebugExProperty, IDisposable
{
    internal const string CustomSensorDataGuid = "{c458f8a7-4Ae8-4777-9607-2e9bdd65110a}";
    internal const string SensorEnumerationPropertiesGuid = "{d4247382-969d-4f24-bb14-fb9671870bbf}";

    /// <summary>
    /// Each value is the numeric property ID that GetProperty appends to a GUID prefix to build a
    /// dictionary key.
    /// </summary>
    internal enum PropertyKeySuffix
    {
        Manufacturer = 7,
        Model = 8,

        // All property keys exposed by plug and play Free Fall Sensor (for custom sensor data)
        Timestamp = 2,
        Status = 161,
        AllInterruptionsSources = 162,
        Duration = 163,
        AccelerometerOutputDataRate = 164,
        Threshold = 165,
        ConfiguredDuration = 166
    }

    /// <summary>
    /// The product name for the FreeFall sensor used as a friendly name
    /// </summary>
    private const string FreefallFriendlyName = "Free Fall Detector Sensor";

    /// <summary>
    /// Whether the object has been disposed
    /// </summary>
    private bool _disposedValue;

    /// <summary>
    /// A reference to a data logging instance
    /// </summary>
    private readonly IDtpLog _log;

    /// <summary>
    /// Counter of unexpected conditions encountered (e.g. a missing sensor reference)
    /// </summary>
    private volatile int _brokenExpectationCount;

    /// <summary>
    /// The reference to the sensor being wrapped.
    /// </summary>
    private readonly ICustomSensor? _sensor;

    /// <summary>
    /// Receive all the reading received from a sensor's ReadingChanged event
    /// </summary>
    internal event EventHandler<FreefallReading>? ReadingChanged;

    /// <summary>
    /// Strongly-typed reference to the ReadingChanged event handler.
    /// Need this reference to be able to unsubscribe to avoid memory leak.
    /// </summary>
    private readonly TypedEventHandler<ICustomSensor, ICustomSensorReadingChangedEventArgs> _readingChangedHandler;

    #region Caching related properties

    /// <summary>
    /// A flag to indicate whether the configuration values reported by the sensor have been cached.
    /// This to assure the caching is carried out only once.
    /// </summary>
    private volatile bool _constantReadingValuesInitialized;

    ///  <summary>
    /// Set to true once the exception count for a property has reached its logging limit.
    ///  </summary>
    private static bool _exceptionCountExceeded = false;

    /// <summary>
    /// Per property key: the number of exceptions encountered and whether the logging limit was reached
    /// </summary>
    private static Dictionary<string, (uint, bool)> _exceptionCount = new();

    #endregion

    /// <summary>
    /// Sync object used to aid teardown and access of constant class members.
    /// (a) Teardown - reduces risk of temporal read error (some exceptions likely resulting from dangling sensor references)
    /// (b) Cover initialization of constant values
    /// </summary>
    private object _handySyncObject = new();

    /// <summary>
    /// The accelerometer's output data rate as reported by the sensor
    /// </summary>
    internal uint? AccelerometerOdr { get; private set; }

    /// <summary>
    /// The free fall interrupt threshold (mg) as reported by the sensor
    /// </summary>
    internal uint? Threshold  { get; private set; }

    /// <summary>
    /// The free fall duration (configuration value) as reported by the sensor
    /// </summary>
    internal uint? ConfiguredDuration { get; private set; }

    /// <summary>
    /// Device manufacturer
    /// </summary>
    internal string Manufacturer { get; private set; } = string.Empty;

    /// <summary>
    /// Model name of the Device
    /// </summary>
    internal string Model { get; private set; } = string.Empty;

    /// <summary>
    /// TRUE if environment is Winodows 10 or higher and Custom Sensor API is available
    /// </summary>
    internal static bool IsSupported { get; } = OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240) &&
                                                    ApiInformation.IsApiContractPresent(
                                                        "Windows.Foundation.UniversalApiContract", 1);

    /// <summary>
    /// Construct a new FreefallSensor.
    /// </summary>
    /// <param name="sensor">Sensor to wrap</param>
    /// <param name="log">A reference to a data log</param>
    internal FreefallSensor(ICustomSensor sensor, IDtpLog log) : base(log)
    {
        // Checked before subscribing, so a throwing constructor leaves no handler attached to the
        // sensor.
        if (!IsSupported)
        {
            throw new InvalidOperationException(
                $"Insufficient or no support for WinRT Sensor API on {Environment.OSVersion}");
        }

        _log = log;

        _sensor = sensor;
        // Kept in a field so Dispose removes the very delegate instance that was added.
        _readingChangedHandler = OnReadingChanged;
        _sensor.ReadingChanged += _readingChangedHandler;
    }

    /// <summary>
    /// The rate that the sensor reports. 
    /// If a valid value is not specified, then the system default rate is used.
    /// </summary>
    internal TimeSpan ReportInterval
    {
        get => TimeSpan.FromMilliseconds(_sensor!.ReportInterval);
        // The cast drops fractional milliseconds, so 16.7 ms is stored as 16. A zero interval
        // stops data collection, as noted in Dispose.
        set => _sensor!.ReportInterval = (uint)value.TotalMilliseconds;
    }

    /// <summary>
    /// Minimum reporting interval supported by the sensor. 
    /// If MinimumReportInterval is 0, this indicates the minimum reporting interval is not known.
    /// </summary>
    internal TimeSpan MinimumReportInterval => TimeSpan.FromMilliseconds(_sensor!.MinimumReportInterval);

    /// <summary>
    /// Creates a FreefallSensor object for the specified sensor identifier
    /// </summary>
    /// <param name="identifier">The sensor identifier</param>
    /// <param name="log">data logger</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>A new instance of FreefallSensor</returns>
    internal static async Task<FreefallSensor?> FromIdAsync(string? identifier,
        IDtpLog log,
        CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        ICustomSensor? sensor = await CustomSensor.FromIdAsync(identifier);
        if (sensor == null)
        {
            return null;
        }

        ct.ThrowIfCancellationRequested();
        return new FreefallSensor(sensor, log);
    }

    /// <summary>
    /// Creates a creates the first available FreefallSensor for the system, if one exists.
    /// </summary>
    /// <param name="log">data logger</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>A new instance of FreefallSensor</returns>
    internal static async Task<FreefallSensor?> CreateAsync(IDtpLog log, CancellationToken ct)
    {
        // The cancellation token is first checked only after device enumeration completes, because
        // the identifier lookup does not receive it.
        return await FromIdAsync(await GetFreefallSensorIdentifierAsync(log).ConfigureAwait(false), log, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Retrieves the current reading for the sensor.
    /// </summary>
    /// <returns>The current reading of the sensor as a FreefallReading object.</returns>
    internal FreefallReading? GetCurrentReading() =>
        _sensor!.GetCurrentReading() is { } csr ? CreateFreefallSensorReading(csr) : null;

    /// <summary>
    /// Invokes eventHandler with the new sensor reading whenever the ReadingChanged event is called.
    /// </summary>
    /// <param name="sender">Sensor whose reading has changed</param>
    /// <param name="e">Data containing the reading</param>
    private void OnReadingChanged(ICustomSensor sender, ICustomSensorReadingChangedEventArgs e)
    {
        //  in the fence to ward off or catch events assumed to facilitate exception of NRE later on.
        if (_sensor is null)
        {
            // This counter is shared with InitializeConstantReadingValues. Only the first four
            // occurrences across both methods are logged.
            int count = Interlocked.Increment(ref _brokenExpectationCount);
            if (count < 5)
            {
                _log.Error($"Unexpected null sensor in {nameof(OnReadingChanged)}. ({count})");
            }

            return;
        }

        // Ignore news that a reading has changed if, no reading has changed
        if (e?.Reading == null)
        {
            return;
        }

        FreefallReading? reading = null;
        try
        {
            // Translate sensor event result into characteristics exposed by application
            reading = CreateFreefallSensorReading(e.Reading);
            
            // Publish results to subscribers
            ReadingChanged?.SafeInvoke(
                sender: this, 
                e: reading, 
                log: _log);
        }
        catch (Exception ex)
        {
            // A non-null reading means conversion succeeded and the failure came from publishing,
            // so only the debug entry is written.
            if (reading is null)
            {
                _log.Error($"Cannot create an FFS reading");
            }
            _log.Debug(ex);
        }
    }

    /// <summary>
    /// Implements IDisposable pattern
    /// </summary>
    /// <param name="disposing">
    /// True when cleaning deterministically (user call).
    /// False when cleaning non-deterministically (destructor call).
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            // obtain before reading shared but mutable variable to guarantee later NRE is avoided
            lock (_handySyncObject)
            {
                _sensor!.ReadingChanged -= _readingChangedHandler;
            }
        }

        // Stop sensor from collecting data 
        // "Setting a value of 0 stops the sensor from collecting data. It does not change the current report interval for the sensor."
        _sensor!.ReportInterval = 0U;

        // This is set only after the interval write succeeds, so a throwing write leaves the
        // instance able to retry disposal.
        _disposedValue = true;
    }

    /// <summary>
    /// Finalizes an instance of the FreefallSensor class which will ensure it and
    /// its resources are cleaned up during garbage collection, even if never disposed.
    /// </summary>
    ~FreefallSensor()
    {
        // disposing is false here, so the ReadingChanged handler is not removed and only the
        // report interval is cleared.
        Dispose(disposing: false);
    }

    /// <summary>
    /// To be called by consumers after an instance has been disposed
    /// </summary>
    public void Dispose()
    {
        // We call the virtual dispose method and tell it we are currently in the process
        // of disposing this object, every derived class will call dispose with the correct meaning
        Dispose(disposing: true);
        // The finalizer is not needed after deterministic disposal, which has already unsubscribed
        // and stopped collection.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Helper function to convert customsensor datatype to freefallsensorReading datatype
    /// </summary>
    /// <param name="csr">custom sensor reading</param>
    /// <returns></returns>
    private FreefallReading CreateFreefallSensorReading(ICustomSensorReading csr)
    {
        IReadOnlyDictionary<string, object>? props = csr.Properties;

        // The configuration values are cached from whichever reading arrives first, whether it
        // comes from the event or from GetCurrentReading.
        InitializeConstantReadingValues(props);

        // compose object
        FreefallReading reading = new()
        {
            Timestamp = GetProperty<DateTimeOffset>(props, PropertyKeySuffix.Timestamp),
            Status = GetProperty<FreefallSensorStatus>(props, PropertyKeySuffix.Status),
            Duration = TimeSpan.FromMilliseconds(GetProperty<uint>(props, PropertyKeySuffix.Duration)),
            AllInterruptionsSources =
                GetProperty<FreefallInterruptionStatus>(props, PropertyKeySuffix.AllInterruptionsSources)
        };

        return reading;
    }

    /// <summary>
    /// Initialize constant readings values
    /// </summary>
    /// <param name="props"></param>
    private void InitializeConstantReadingValues(IReadOnlyDictionary<string, object>? props)
    {
        try
        {
            // About to share a mutable object amongst at least two threads. If a thread has
            // already incurred an exception and transitioned sensor to be null, then operating
            // on sensor would cause an NRE
            if (_sensor == null)
            {
                int count = Interlocked.Increment(ref _brokenExpectationCount);
                if (count < 5)
                {
                    _log.Error($"Unexpected null sensor in {nameof(InitializeConstantReadingValues)}. ({count})");
                }

                return;
            }

            // Short-circuit locking overhead if fixed read values previously read from sensor.
            if (_constantReadingValuesInitialized == true)
            {
                return;
            }

            // Otherwise previously cached values not read, try again, faster, but harder
            lock (_handySyncObject)
            {
                // Inner check in case a thread hastily takes shortcut after another thread has done the work or
                // encounters other extenuating circumstances (exceptions, etc.)
                if (_constantReadingValuesInitialized == true)
                {
                    return;
                }

                // Cache the configuration values reported by the sensor
                AccelerometerOdr = GetProperty<uint>(props, PropertyKeySuffix.AccelerometerOutputDataRate);
                Threshold = GetProperty<uint>(props, PropertyKeySuffix.Threshold);
                ConfiguredDuration = GetProperty<uint>(props, PropertyKeySuffix.ConfiguredDuration);

                // denote this initialization has occured
                _constantReadingValuesInitialized = true;
            }
        }
        catch (Exception ex)
        {
            _log.Debug(ex);
            // The flag is set even after a failure, so a bad first reading is not retried on every
            // later event. The cached values stay as they were when the exception occurred.
            _constantReadingValuesInitialized = true;
        }
    }

    /// <summary>
    /// Gets the identifier for the first FreefallSensor in the system
    /// </summary>
    /// <param name="log">data logger</param>
    /// <returns>A string identifier for the first FreefallSensor</returns>
    /// <exception cref="DtpException">No devic information of Free Fall Detection is found</exception>
    private static async Task<string?> GetFreefallSensorIdentifierAsync(IDtpLog log)
    {
        // Query device information for all custom sensors to check product of free fall detection.
        DeviceInformationCollection? deviceInformationCollection =
            await DeviceInformation.FindAllAsync(CustomSensor.GetDeviceSelector(new Guid("{000003f0-766d-4333-8262-27e82dd158b1}")));
        // A null collection is reported as zero devices.
        log.Debug($"Retrieved information about {deviceInformationCollection?.Count ?? 0} device(s)");

        long actualFfdsNumber =
            deviceInformationCollection?.Where(IsSensorPresent).Count() ?? 0;

        // The first query is accepted only when exactly one enabled device has the friendly name.
        // Zero matches, or two or more, fall through to the full enumeration.
        if (actualFfdsNumber == 1)
        {
            return deviceInformationCollection!.Where(IsSensorPresent).First().Id;
        }

        // Try to check further in just in case the previous search failed due to customized settings:
        log.Debug("Trying to get information by calling DeviceInformation.FindAllAsync(DeviceClass.All)");

        DeviceInformationCollection? sensorInformation = await DeviceInformation.FindAllAsync(DeviceClass.All);
        log.Debug($"Retrieved information about {sensorInformation?.Count ?? 0} device(s)");

        // Unlike the first query, this takes the first match even when several devices qualify.
        string? result = sensorInformation?.FirstOrDefault(IsSensorPresent)?.Id;

        if (result == null)
        {
            // This throws instead of returning null, so CreateAsync propagates the exception when
            // no device is found. CreateAsync returns null only when CustomSensor.FromIdAsync
            // yields null.
            throw new DtpException($"No \"{FreefallFriendlyName}\" device information was found.");
        }

        return result;

        // The name must match exactly, and disabled devices are ignored.
        static bool IsSensorPresent(DeviceInformation di) => di.Name == FreefallFriendlyName && di.IsEnabled;
    }

    /// <summary>
    /// A getter indicating whether the count for exception is exceeded
    /// </summary>
    internal bool IsExceptionCountExceeded => _exceptionCountExceeded;

    /// <summary>
    /// Unboxes a given property from the Custom Sensor dictionary.
    /// </summary>
    /// <param name="properties">Property dictionary provided by a Custom Sensor reading</param>
    /// <param name="suffix">The suffix of a custom property, see <see cref="PropertyKeySuffix"/></param>
    /// <typeparam name="T">Type of property, e.g., UInt32, UTF8String, etc.</typeparam>
    /// <returns>An instance of T if successful, otherwise default(T) for this type is returned</returns>
    private T? GetProperty<T>(IReadOnlyDictionary<string, object>? properties, PropertyKeySuffix suffix)
    {
        return GetProperty<T>(properties, CustomSensorDataGuid, suffix);
    }

    /// <summary>
    /// Unboxes a given property from the Custom Sensor dictionary.
    /// </summary>
    /// <param name="properties">Property dictionary provided by a Custom Sensor reading</param>
    /// <param name="prefix">The curly brace GUID part of the property key</param>
    /// <param name="suffix">The property ID part of the property key</param>
    /// <typeparam name="T">Type of property, e.g., UInt32, UTF16String, etc.</typeparam>
    /// <returns>An instance of T if successful, otherwise default(T) for this type is returned</returns>
    private T? GetProperty<T>(IReadOnlyDictionary<string, object>? properties, string prefix, PropertyKeySuffix suffix)
    {
        // The key is the GUID, a space, then the numeric ID. For example, Duration becomes
        // "{c458f8a7-4Ae8-4777-9607-2e9bdd65110a} 163".
        string key = $"{prefix} {(int)suffix}";

        try
        {
            // A null dictionary throws NullReferenceException and a missing key throws
            // KeyNotFoundException; both land in the counted branch below. A stored null also
            // lands there when T is a value type such as uint, because unboxing null throws.
            return (T?)properties![key];
        }
        catch (InvalidCastException ex)
        {
            // Type mismatches are logged on every call and are never counted toward the limit
            // below.
            _log.Error($"Cannot cast \"{key}\" property to {typeof(T)} ({ex.Message})\n");
        }
        catch (Exception ex)
        {
            // The counters are static, so every instance shares them, keyed by the full property
            // key string.
            _exceptionCount.TryAdd(key,(0,false));
            (uint totalExceptionCount,  bool hasLoggedTheFirst100) = _exceptionCount[key];

            // For each key, the first 99 failures are logged one by one. The 100th logs a summary
            // plus a dump of every property, then sets the flag. After that, failures for that key
            // are neither counted nor logged.
            if (!hasLoggedTheFirst100)
            {
                totalExceptionCount += 1;
                if (totalExceptionCount < 100)
                {
                    _log.Error($"Cannot retrieve {typeof(T)} property \"{key}\" ({ex.Message})\n");
                }
                else if (totalExceptionCount == 100)
                {
                    _log.Error($"Exceed {100} times of exception trying to read property \"{key}\" ");
                    LogUnexpectedValues<T, string, object>(properties);
                    hasLoggedTheFirst100 = true;
                    // This is set once for the whole process. Nothing here resets it, so
                    // IsExceptionCountExceeded stays true for every instance afterwards.
                    _exceptionCountExceeded = true;
                }
                _exceptionCount[key] = (totalExceptionCount, hasLoggedTheFirst100);
            }
        }

        return default;
    }

    /// <summary>
    /// It's utilized to log for the unexpected values in the key-value properties.
    /// </summary>
    private void LogUnexpectedValues<T, TKey, TValue>(IReadOnlyDictionary<TKey, TValue>? props)
    {
        if (props == null)
        {
            return;
        }

        _log.Warning($"Properties contain something unexpectedly or missing keys.");
        foreach (KeyValuePair<TKey, TValue> entry in props)
        {
            _log.Warning($"Key: {entry.Key}, Value: {entry.Value}");
        }
    }
}
