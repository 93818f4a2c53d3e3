/*
 * Creates the device sensor in the background on start. While activated, it turns the sensor's
 * Starting and Ended notifications into FreefallSensorReading records queued in a shared list.
 * During a freefall, a timer adds Ongoing readings with the elapsed duration: first at the
 * sensor's minimum report interval, then every 100 ms once more than one second has passed, and
 * none after five seconds. Collect swaps the queued list out under a semaphore and returns it.
 * CollectConfiguration reports the sensor's info, retrying while threshold and duration differ
 * from the defaults, and stops the plugin when retries run out. A lock guards the start timestamp
 * shared by the sensor event handler and the timer callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Devices;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Google.Protobuf.WellKnownTypes;
using FreefallSensorStatus = Torritix.TechHub.Datatypes.FreefallSensorStatus;

namespace Torritix.TechHub.Plugins.FreefallSensorCollector
{
    /// <summary>
    /// Freefall collector observes freefall sensor reading datatype provided by the
    /// Windows.Devices.Sensors Namespace, to collect and update freefall sensor reading
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class FreefallCollector : BaseCollectorPlugin
    {
        private const string Id = "{5c165106-d19a-4957-8cb4-4937f693719b}";
        private const string Name = "Freefall Collector Plugin";
        private const string LogId = "FreefallCollect";
        private const string Description = "Collect Freefall Sensor Reading and Configuration datatypes";

        /// <summary>
        /// Set by Activate and cleared by Deactivate; both OnReadingChanged and the timer callback
        /// drop work while it is false.
        /// </summary>
        private bool _activated;

        private Devices.FreefallSensor _sensor;

        /// <summary>
        /// The default value means no freefall is in progress. It is set on Starting, reset on
        /// Ended, and only touched under _freefallStartTimestampAccess.
        /// </summary>
        private DateTimeOffset _freefallStartTimestamp;
        /// <summary>
        /// Periodic source of Ongoing readings; its callback is OngoingReadingGenerator.
        /// </summary>
        private readonly Timer _ongoingReadingTimer;
        /// <summary>
        /// Captured in Activate and used as the first timer period after each Starting reading.
        /// </summary>
        private TimeSpan _initialOngoingReadingTimerInterval;

        private Devices.FreefallSensor Sensor
        {
            // Throws until the background creation succeeds and again after OnStop clears _sensor,
            // so callers test SensorIsValid first.
            get => _sensor ?? throw new NullReferenceException("Freefall Sensor");
            set => _sensor = value;
        }

        private bool SensorIsValid => _sensor != null;

        private readonly ItemId _itemId = new("FreefallSensorData");
        private readonly ItemId _infoItemId = new("FreefallSensorInfo");
        private readonly TimeSpan HundredMilliseconds = TimeSpan.FromMilliseconds(100);
        private readonly TimeSpan OneSecond = TimeSpan.FromSeconds(1);
        private readonly TimeSpan FiveSeconds = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Static, so the count is shared by every instance of the collector. It is decremented for
        /// non-default configuration, info exceptions and unknown statuses, and reaching zero stops
        /// the collector.
        /// </summary>
        private static int RetryInvalidSensorCounter = MaxRetryCount;
        private const int MaxRetryCount = 5;
        /// <summary>
        /// Only this threshold together with DefaultDurationValue makes GetFreefallSensorInfo
        /// report the sensor as operational.
        /// </summary>
        private const int DefaultThresholdValue = 312;
        private const int DefaultDurationValue = 240;
        
        private readonly DatatypeId _datatypeId = new FreefallSensorReading().Metadata.DatatypeId;
        private readonly DatatypeId _infoDatatypeId = new FreefallSensorInfo().Metadata.DatatypeId;

        private readonly CancellationTokenSource _cts = new();        
        /// <summary>
        /// Single-slot semaphore serialising additions to _readings with the swap in Collect.
        /// </summary>
        private readonly SemaphoreSlim _readingsExclusiveAccess = new(initialCount: 1, maxCount: 1);
        private List<FreefallSensorReading> _readings = [];
        private readonly TimeSpan _readingsAccessTimeOut = TimeSpan.FromSeconds(5);
        private object _freefallStartTimestampAccess = new();

        /// <summary>
        /// Set when generation stops, so a timer callback already dispatched returns without
        /// emitting; cleared again when the timer is rescheduled.
        /// </summary>
        private readonly ManualResetEventSlim _stopOngoingReadingTimerInterval = new ManualResetEventSlim(false);

        /// <summary>
        /// Initializes a new instance of the <see cref="FreefallCollector"/> class.
        /// </summary>
        /// <param name="e">DCF input parameters.</param>
        public FreefallCollector(IAgent e)
            : base(LogId)
        {
            // Infinite due time and period keep the timer idle until a Starting reading schedules
            // it.
            _ongoingReadingTimer = new Timer(OngoingReadingGenerator, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        public override void OnStart()
        {
            // Creation runs off the calling thread, so OnStart returns at once. Until it
            // completes, SensorIsValid is false and the collection methods return nothing or
            // Unavailable.
            _ = Task.Run(
                async () =>
            {
                try
                {
                    Sensor = await Devices.FreefallSensor.CreateAsync(_log, _cts.Token).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // The failure is only logged; _sensor stays null and the plugin keeps running
                    // without a sensor.
                    _log.Error($"Error during initialization of the {Name}: \"{ex}\"");
                    _log.Debug(ex);
                }
            }, _cts.Token);
        }

        public override void OnStop()
        {
            // Unsubscribes and stops the timer while the sensor still exists, before the token is
            // cancelled and the sensor disposed.
            Deactivate(_cts.Token);

            _cts.Cancel();

            _sensor?.Dispose();
            _sensor = null;

            _ongoingReadingTimer.Dispose();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<FreefallSensorReading>> Collect(ItemId itemId, CancellationToken cancellationToken)
        {
            // Sensor throws when _sensor is null, so nothing is collected if creation failed or
            // OnStop already ran.
            if (!SensorIsValid)
            {
                return [];
            }

            // The collector shuts itself down here and returns no items for this call.
            if (Sensor.IsExceptionCountExceeded)
            {
                _log.Error("Stopping Freefall collector due to an excessive number of exceptions occurring while reading sensor data.");
                OnStop();
                return [];
            }

            var now = DateTimeOffset.UtcNow;
            // Work is cancelled when either the plugin stops or the caller cancels.
            using var cancellationSource = _cts.LinkToken(cancellationToken);
            var ct = cancellationSource.Token;

            // Only a specific id other than the data id is rejected; non-specific ids pass.
            if (itemId.IsSpecific && itemId != _itemId)
            {
                throw new ArgumentException(itemId.ToString(), nameof(itemId));
            }
            
            List<FreefallSensorReading> readings = null;
            // The whole list is swapped rather than copied, so readings raised afterwards go into
            // the new empty list. Waiting for the semaphore is bounded by _readingsAccessTimeOut.
            using (LockAccessToReadings(ct))
            {
                readings = _readings;
                _readings = [];
            }

            // Every item carries the same collection time, while each reading keeps its own event
            // timestamp.
            return readings
                .Select(o => new CollectionDatatypeItem<FreefallSensorReading>(o, _itemId, now))
                .ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<FreefallSensorInfo>> CollectConfiguration(ItemId itemId, CancellationToken _)
        {
            // Accepts the all-items id or the data item id, which is also the id RaiseInfoEvent
            // signals with.
            if (!itemId.IsAll && !(itemId == _itemId))
            {
                throw new ArgumentException(itemId.ToString(), nameof(itemId));
            }
            
            return
            [
                new CollectionDatatypeItem<FreefallSensorInfo>(GetFreefallSensorInfo(), _itemId, DateTimeOffset.UtcNow)
            ];
        }

        private FreefallSensorInfo GetFreefallSensorInfo()
        {
            if (!SensorIsValid)
            {
                return new FreefallSensorInfo
                {
                    State = FreefallSensorState.Unavailable
                };
            }
            
            try
            {
                // Once the counter reaches zero, the sensor is no longer queried and Unavailable
                // is returned.
                if (RetryInvalidSensorCounter > 0)
                {
                    // The result is discarded; the call probes the sensor, and a throw lands in
                    // the catch below.
                    Sensor.GetCurrentReading();

                    FreefallSensorInfo info = new()
                    {
                        State = FreefallSensorState.Operational,
                        Manufacturer = Sensor.Manufacturer,
                        Model = Sensor.Model,
                        AccelerometerOutputDataRateInHertz = Sensor.AccelerometerOdr,
                        ThresholdInMilligravity = Sensor.Threshold,
                        ConfiguredDurationInMillisecond = Sensor.ConfiguredDuration
                    };

                    // Example: threshold 312 and duration 240 reset the counter to 5 and return
                    // Operational. Any other pair lowers it, for instance from 5 to 4, and falls
                    // through to Unavailable.
                    if(info.ThresholdInMilligravity == DefaultThresholdValue &&
                       info.ConfiguredDurationInMillisecond == DefaultDurationValue)
                    {
                        RetryInvalidSensorCounter = MaxRetryCount;
                        return info;
                    }

                    // Decrease the remaining retries
                    // if the sensor values are not the default ones.
                    RetryInvalidSensorCounter--;
                }

                return new FreefallSensorInfo
                {
                    State = FreefallSensorState.Unavailable
                };
            }
            catch (Exception e)
            {
                _log.Error(e, "Creating a FreefallSensorInfo");
                // Decrements but never goes below zero.
                RetryInvalidSensorCounter = RetryInvalidSensorCounter > 0 ? RetryInvalidSensorCounter - 1 : 0;
            }
            finally
            {
                // Runs on every path. With the counter still at MaxRetryCount nothing is logged;
                // below it the remaining retries are logged, and at zero OnStop disposes the
                // sensor.
                if (RetryInvalidSensorCounter < MaxRetryCount)
                {
                    _log.Error(
                        $"The Freefall sensor might not be supported, will retry {(RetryInvalidSensorCounter > 0? RetryInvalidSensorCounter : 0)} times. [threshold={Sensor.Threshold}, duration={Sensor.ConfiguredDuration}].");

                    if (RetryInvalidSensorCounter <= 0)
                    {
                        _log.Error("Stopping the collector due to the Freefall sensor not being supported.");
                        OnStop();
                    }
                }
            }

            // Reached only after the catch block.
            return new FreefallSensorInfo
            {
                State = FreefallSensorState.Unavailable
            };
        }

        [Activate(typeof(FreefallSensorReading))]
        private void Activate(CancellationToken _)
        {
            _activated = true;

            // Falls back to 10 ms when the sensor does not exist yet; the value is captured once
            // here.
            _initialOngoingReadingTimerInterval =
                SensorIsValid ? Sensor.MinimumReportInterval : TimeSpan.FromMilliseconds(10);

            if (!SensorIsValid)
            {
                return;
            }
            
            // Requests the fastest reporting the sensor allows.
            Sensor.ReportInterval = Sensor.MinimumReportInterval;
            // Without a sensor, Activate returns before subscribing, so no readings flow from that
            // activation.
            Sensor.ReadingChanged += OnReadingChanged;
        }

        [Deactivate(typeof(FreefallSensorReading))]
        private void Deactivate(CancellationToken _)
        {
            _activated = false;

            StopOngoingReadingGeneration();

            if (!SensorIsValid)
            {
                return;
            }
            
            Sensor.ReadingChanged -= OnReadingChanged;
            // Reporting is turned off after the handler is removed.
            Sensor.ReportInterval = TimeSpan.Zero;
        }

        private void OnReadingChanged(object sender, FreefallReading reading)
        {
            if (!_activated)
            {
                return;
            }

            // Shares the lock with OngoingReadingGenerator so the timer never sees a start
            // timestamp and a schedule that disagree.
            lock (_freefallStartTimestampAccess)
            {
                switch (reading.Status)
                {
                    case Devices.FreefallSensorStatus.Starting:
                    {
                        // Only the first Start of an episode signals changed info. A second Start
                        // without an End logs a warning and restarts timing from the new
                        // timestamp.
                        if (_freefallStartTimestamp == default)
                        {
                            RaiseInfoEvent(_cts.Token);
                        }
                        else
                        {
                            _log.Warning("Two Starts follow each other!");
                        }

                        _freefallStartTimestamp = reading.Timestamp;
                        RaiseEvent(reading);
                        // Restarts the timer at the initial period, dropping any faster period
                        // from a previous episode.
                        ScheduleOngoingReadingGeneration(_initialOngoingReadingTimerInterval);
                        break;
                    }
                    case Devices.FreefallSensorStatus.Ended:
                    {
                        // An Ended reading with no preceding Start is ignored.
                        if (_freefallStartTimestamp == default)
                        {
                            _log.Info("Spurious sensor status");
                            return;
                        }

                        StopOngoingReadingGeneration();
                        RaiseEvent(reading);
                        // Cleared after raising, so a late timer callback sees the default and
                        // exits.
                        _freefallStartTimestamp = default;
                        break;
                    }
                    default:
                    {
                        _log.Error($"Unknown {reading.Status} sensor status");
                        
                        // Unknown statuses use the same retry budget as unsupported
                        // configurations.
                        RetryInvalidSensorCounter--;
                        if (RetryInvalidSensorCounter <= 0)
                        {
                            _log.Error("Stopping the collector due to the Freefall sensor not being supported.");
                            OnStop();
                        }

                        break;
                    }
                }
            }
        }

        private void RaiseEvent(FreefallReading reading)
        {
            // Converts the device reading to the datatype using protobuf Timestamp and Duration.
            FreefallSensorReading CreateFreefallSensorReading(FreefallReading o) => new()
            {
                Timestamp = o.Timestamp.ToTimestamp(),
                Status = GetStatus(o),
                Duration = Duration.FromTimeSpan(o.Duration)
            };

            FreefallSensorStatus GetStatus(FreefallReading o)
            {
                // Starting maps to Started, Ended to Ended, and any other value to
                // InvalidFreefallStatus.
                return o.Status switch
                {
                    Devices.FreefallSensorStatus.Ended => FreefallSensorStatus.Ended,
                    Devices.FreefallSensorStatus.Starting => FreefallSensorStatus.Started,
                    _ => FreefallSensorStatus.InvalidFreefallStatus
                };
            }

            var now = DateTimeOffset.UtcNow;
            RaiseEvent(now, CreateFreefallSensorReading(reading), _cts.Token);
        }

        private void RaiseEvent(DateTimeOffset timestamp, FreefallSensorReading freefallSensorReading, CancellationToken ct)
        {
            using (LockAccessToReadings(ct))
            {
                // The queued reading is returned by the next Collect.
                _readings.Add(freefallSensorReading);
            }

            // Subscribers are notified on the thread pool rather than inside the sensor callback
            // or timer while the timestamp lock is held.
            _ = Task.Run(() =>
            {
                OnDatatypeValueChanged(new DatatypeValueChangedArg(timestamp, _datatypeId, _itemId));
            }, ct);
        }

        private void RaiseInfoEvent(CancellationToken ct)
        {
            _ = Task.Run(() =>
            {
                // Signals the info datatype, which CollectConfiguration answers for this item id.
                OnDatatypeValueChanged(new DatatypeValueChangedArg(DateTimeOffset.UtcNow, _infoDatatypeId, _itemId));
            }, ct);
        }

        /// <summary>
        /// Disposing the returned value releases the semaphore.
        /// </summary>
        private Disposable LockAccessToReadings(CancellationToken ct) => _readingsExclusiveAccess.DisposableWait(_readingsAccessTimeOut, ct);

        private void ScheduleOngoingReadingGeneration(TimeSpan interval)
        {
            // Stopping sets the stop event, and the Reset clears it so callbacks after the new
            // schedule are not skipped.
            StopOngoingReadingGeneration();
            _stopOngoingReadingTimerInterval.Reset();
            // The period equals the due time, so ticks repeat at the given interval.
            _ongoingReadingTimer.Change(interval, interval);
        }
        
        private void StopOngoingReadingGeneration()
        {
            _stopOngoingReadingTimerInterval.Set();
            _ongoingReadingTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        private void OngoingReadingGenerator(object o)
        {
            // Covers callbacks dispatched before Change disabled the timer.
            if (_stopOngoingReadingTimerInterval.Wait(0)) // Wait for a zero time interval, check status and return to the caller.
            {
                return;
            }
            
            // Example: a tick 0.5 s after the start timestamp yields an Ongoing reading with a 0.5
            // s duration.
            var now = DateTime.UtcNow;
            if (!_activated)
            {
                return;
            }

            lock (_freefallStartTimestampAccess)
            {
                if (_freefallStartTimestamp == default)
                {
                    return;
                }

                FreefallSensorReading reading = new()
                {
                    Timestamp = now.ToTimestamp(),
                    Status = FreefallSensorStatus.Ongoing,
                    Duration = (now - _freefallStartTimestamp).ToDuration()
                };

                RaiseEvent(now, reading, _cts.Token);

                // Example: at 1.2 s elapsed the timer is rescheduled to 100 ms, and each later
                // tick reschedules it the same way. After 5 s it stops, and only the sensor's
                // Ended reading follows.
                var lastDuration = DateTimeOffset.UtcNow - _freefallStartTimestamp;
                if (lastDuration > FiveSeconds)
                {
                    StopOngoingReadingGeneration();
                    return;
                }

                if (lastDuration > OneSecond)
                {
                    ScheduleOngoingReadingGeneration(HundredMilliseconds);
                }
            }
        }
    }
}
