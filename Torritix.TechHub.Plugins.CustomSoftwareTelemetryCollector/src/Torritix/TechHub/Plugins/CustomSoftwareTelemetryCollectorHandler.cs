using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Timer = System.Timers.Timer;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Implementation of the custom software telemetry collector handler.
    /// </summary>
    public class CustomSoftwareTelemetryCollectorHandler
        : ICustomSoftwareTelemetryCollectorHandler,
        IDisposable
    {
        public const string LogId = "CustSftTelHnd";
        private readonly IDtpLog _logger;
        private readonly ITimeManager _timeManager;
        private readonly IEventValidator _eventValidator;
        private readonly CustomSoftwareTelemetryCollectorOptions _options = CustomSoftwareTelemetryCollectorOptions.Defaults;
        /// <summary>
        /// Guards buffer operations that must agree with each other: the capacity check, enqueue,
        /// the emptiness check and the collection drain.
        /// </summary>
        private readonly object _syncRoot = new();
        /// <summary>
        /// Guards both timers. In this class it is always taken on its own, never nested with
        /// _syncRoot.
        /// </summary>
        private readonly object _timersLock = new();

        private readonly ConcurrentQueue<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> _eventsBuffer = new();
        /// <summary>
        /// One tracker per client app, so throttling is independent per app. Trackers stay until
        /// the handler is disposed.
        /// </summary>
        private readonly ConcurrentDictionary<ClientAppId, RequestPerMinuteRateTracker> _perAppRequestRates = new();
        /// <summary>
        /// Both timers are one-shot and share TimerElapsed, which stops both. A burst of events
        /// therefore yields one notification per firing, not one per timer.
        /// </summary>
        private readonly Timer _debounceTimer = new() { AutoReset = false };
        private readonly Timer _hardRaiseTimer = new() { AutoReset = false };
        private readonly CancellationTokenSource _disposeCts = new();
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSoftwareTelemetryCollectorHandler"/> class with
        /// the specified logger and default options.
        /// </summary>
        /// <param name="logger">A DTP logger.</param>
        /// <param name="timeManager">Time manager to get the current UTC time.</param>
        /// <param name="eventValidator">Validator for the recorded events.</param>
        public CustomSoftwareTelemetryCollectorHandler(IDtpLog logger, ITimeManager timeManager, IEventValidator eventValidator)
            : this(logger, timeManager, eventValidator, CustomSoftwareTelemetryCollectorOptions.Defaults)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSoftwareTelemetryCollectorHandler"/> class with
        /// the specified logger and options.
        /// </summary>
        /// <remarks>
        /// This constructor sets up internal timers and buffer for event handling.
        /// </remarks>
        /// <param name="logger">The <see cref="IDtpLog"/> instance used to log internal events and diagnostics.
        /// Must not be null.</param>
        /// <param name="timeManager">Time manager to get the current UTC time. Must not be null.</param>
        /// <param name="eventValidator">Validator for the recorded events. Must not be null.</param>
        /// <param name="options">Handler options; defaults are used when null.</param>
        public CustomSoftwareTelemetryCollectorHandler(IDtpLog logger, ITimeManager timeManager, IEventValidator eventValidator, 
            CustomSoftwareTelemetryCollectorOptions options)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _timeManager = timeManager ?? throw new ArgumentNullException(nameof(timeManager));
            _eventValidator = eventValidator ?? throw new ArgumentNullException(nameof(eventValidator));
            _options = options ?? CustomSoftwareTelemetryCollectorOptions.Defaults;
            _logger.Trace("Initializing...");
            // System.Timers.Timer intervals are in milliseconds and must be positive, so the
            // option values are taken as milliseconds.
            _debounceTimer.Interval = _options.DataChangedEventDebounceTimespan.TotalMilliseconds;
            _debounceTimer.Elapsed += TimerElapsed;
            _hardRaiseTimer.Interval = _options.DataChangedEventHardRaiseTimespan.TotalMilliseconds;
            _hardRaiseTimer.Elapsed += TimerElapsed;
            _logger.Trace("Initialized.");
        }

        public event EventHandler<DatatypeValueChangedArg>? DatatypeValueChanged;

        #region ICustomSoftwareTelemetryCollectionHandler Implementation

        /// <summary>
        /// Records a new custom software telemetry event.
        /// </summary>
        /// <param name="clientAppId">The client application ID.</param>
        /// <param name="eventTimestamp">The timestamp of when the event occurred.</param>
        /// <param name="value">The value of the event to be recorded.</param>
        /// <param name="associatedFile">Optional file associated with the event.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>A task for recording the event.</returns>
        public Task RecordEventAsync(ClientAppId clientAppId,
            DateTimeOffset eventTimestamp,
            CustomSoftwareTelemetryEvent value,
            AssociatedFile? associatedFile = null,
            CancellationToken cancellationToken = default)
        {
            ThrowIfDisposed();
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _disposeCts.Token);
            var linkedToken = linkedCts.Token;
            linkedToken.ThrowIfCancellationRequested();

            try
            {
                // Order matters. An invalid event or a full buffer is rejected before it counts
                // toward the app's rate, and a file is associated only after every check has
                // passed.
                this._eventValidator.Validate(value);
                this.ThrowIfBufferCapacityExceeded();
                this.TrackAndValidatePerAppRequestCount(clientAppId);
                this.AssociateFileIfRequired(value, associatedFile);

                var recordedItem = MapToCollectedItem(clientAppId, value, eventTimestamp);
                lock (_syncRoot)
                {
                    this._eventsBuffer.Enqueue(recordedItem);
                }
                _logger.Debug($"Event recorded: {recordedItem}");
                // Scheduled after the enqueue, so the buffer is non-empty by the time a timer can
                // fire for this event.
                this.RaiseDebouncedDataChangedEvent();

                return Task.CompletedTask;
            }
            catch (Exception ex) when (ex is not AdHocCollectionException)
            {
                // The filter excludes AdHocCollectionException types such as buffer-full and
                // throttled. Those are logged where they are thrown and pass through unchanged.
                _logger.Error(ex, $"An error occurred while recording the event: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Collects all recorded software telemetry events up to the point
        /// of invocation.
        /// </summary>
        /// <param name="itemId">The identifier of the collection item.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>A list of collected items with values.</returns>
        public List<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> CollectEvents(ItemId itemId, CancellationToken cancellationToken = default)
        {
            ThrowIfDisposed();
            bool wasDebounceActive;
            bool wasHardRaiseActive;

            // Timers are stopped before draining, so no notification fires for events that are
            // about to be returned.
            lock (_timersLock)
            {
                wasDebounceActive = _debounceTimer.Enabled;
                _debounceTimer.Stop();
                wasHardRaiseActive = _hardRaiseTimer.Enabled;
                _hardRaiseTimer.Stop();
            }
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _disposeCts.Token);
            var linkedToken = linkedCts.Token;
            linkedToken.ThrowIfCancellationRequested();

            try
            {
                List<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> snapshot = [];

                // Dequeue all items within a lock to ensure consistency
                lock (_syncRoot)
                {
                    // The copy is taken under _syncRoot, and enqueues happen under the same lock.
                    // Exactly as many items are therefore dequeued from the buffer as the copy
                    // holds.
                    Queue<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> itemList = new(_eventsBuffer);
                    while(itemList.TryDequeue(out var eventItem))
                    {
                        this._eventsBuffer.TryDequeue(out var _);
                        // Null entries are left out of the result but are still removed from the
                        // buffer.
                        if (eventItem != null)
                        {
                            snapshot.Add(eventItem);
                        }
                    }
                }
                _logger.Debug($"Collected {snapshot.Count} events.");
                return snapshot;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"An error occurred while collecting events: {ex.Message}");
                throw;
            }
            finally
            {
                // Events can arrive after the drain lock is released. If a notification was
                // pending before collection, the hard raise timer is restarted for them; only that
                // timer is restarted, and only when it had been running.
                if (this._eventsBuffer.Any() && (wasDebounceActive || wasHardRaiseActive))
                {
                    // Restart the hard raise timer for events left in the buffer
                    lock (_timersLock)
                    {
                        if (wasHardRaiseActive)
                        {
                            _hardRaiseTimer.Stop();
                            _hardRaiseTimer.Start();
                        }
                    }
                }
            }
        }
        #endregion ICustomSoftwareTelemetryCollectionHandler Implementation

        /// <summary>
        /// The debounce timer restarts on every event, while the hard raise timer starts once per
        /// burst and caps the wait. With a 2 s debounce and a 10 s hard raise, events every second
        /// never let the debounce fire, so the hard raise notifies at 10 s.
        /// </summary>
        private void RaiseDebouncedDataChangedEvent()
        {
            ThrowIfDisposed();
            _logger.Debug("Scheduling debounce for raising DataChangedEvent event.");
            lock (_timersLock)
            {
                // Restart the debounce timer
                _debounceTimer.Stop();
                _debounceTimer.Start();

                // Start hard raise if not already started
                if (!_hardRaiseTimer.Enabled)
                {
                    _hardRaiseTimer.Start();
                }
            }
        }

        private void TimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a pool thread and can still arrive after disposal has begun. In
            // that case it returns without raising the event.
            if (_disposed)
            {
                _logger.Warning(StringResource.DisposedObjectOperationMessage);
                return;
            }
            _logger.Debug("Debounce completed for raising DataChangedEvent event.");

            // Stops both debounce and hard raise timers
            bool bufferIsNotEmpty;
            lock (_timersLock)
            {
                _debounceTimer.Stop();
                _hardRaiseTimer.Stop();
            }
            // A collection between the timer firing and this check may already have emptied the
            // buffer, and then no notification is raised.
            lock (_syncRoot)
            {
                bufferIsNotEmpty = !this._eventsBuffer.IsEmpty;
            }

            if (bufferIsNotEmpty)
            {
                _logger.Debug($"Raising {nameof(DatatypeValueChanged)} event.");
                OnDatatypeValueChanged(new DatatypeValueChangedArg(DateTimeOffset.Now, CustomSoftwareTelemetryEvent.DatatypeId));
            }
        }

        private void OnDatatypeValueChanged(DatatypeValueChangedArg arg)
        {
            DatatypeValueChanged?.SafeInvoke(this, arg);
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                _logger.Warning(StringResource.DisposedObjectOperationMessage);
                throw new ObjectDisposedException(nameof(CustomSoftwareTelemetryCollectorHandler));
            }
        }

        private void ThrowIfBufferCapacityExceeded()
        {
            lock (_syncRoot)
            {
                // Using >= keeps the buffer at most MaxBufferSize events. Further records are
                // rejected until a collection drains it.
                if (_eventsBuffer.Count >= _options.MaxBufferSize)
                {
                    this._logger.Error("Events buffer capacity reached.");
                    throw new BufferFullAdHocCollectionException();
                }
            }
        }

        private void TrackAndValidatePerAppRequestCount(ClientAppId clientAppId)
        {
            _logger.Trace("Tracking and validating request count per client app.");
            // An app's first request creates a tracker whose initial rate of 1 stands for that
            // request. No threshold check or CountRequest runs for it.
            _perAppRequestRates.AddOrUpdate(clientAppId,
                (_) => new RequestPerMinuteRateTracker(this._timeManager, decayFactor: _options.RequestPerMinuteDecayFactor),
                (_, rpmTracker) =>
                {
                    // The decayed rate is checked before counting, so a rejected request does not
                    // raise the rate. The app is accepted again once decay brings it below the
                    // threshold.
                    if(rpmTracker.GetRate() >= _options.RequestPerMinuteThrottlingThreshold)
                    {
                        _logger.Error($"Client app {clientAppId} exceeded RPM throttling threshold.");
                        throw new ThrottledAdHocCollectionException();
                    }
                    rpmTracker.CountRequest();
                    return rpmTracker;
                });
            _logger.Debug($"Tracked request for client app {clientAppId}.");
        }

        private void AssociateFileIfRequired(CustomSoftwareTelemetryEvent eventValue, AssociatedFile? associatedFile)
        {
            // A null file, or an empty or whitespace path, means no file is associated and the
            // event is left unchanged.
            if (string.IsNullOrWhiteSpace(associatedFile?.FilePath))
                return;

            // A new identifier per event. The same id is stored on the event, so the collection
            // manager can match the stored file to it.
            var secureFileId = GuidIdentifier<SecureFileId>.New();
            eventValue.AssociateFile(new SecureFilesystemItem(secureFileId, associatedFile.FilePath));
            _logger.Debug($"Added file to the event to be handled and stored by the collection manager: {associatedFile.FilePath}");

            // Provide the CollectionManager reference to the associated file
            eventValue.AssociatedFileId = secureFileId.ToString();
            // Upload is requested only when the file options explicitly ask for it; missing
            // options mean no upload.
            eventValue.AssociatedFileUploadRequested = associatedFile.Options?.UploadRequired ?? false;
        }

        private CollectionDatatypeItem<CustomSoftwareTelemetryEvent> MapToCollectedItem(ClientAppId clientAppId, 
            CustomSoftwareTelemetryEvent eventValue, DateTimeOffset eventTimestamp)
        {
            return new CollectionDatatypeItem<CustomSoftwareTelemetryEvent>(
                value: eventValue,
                itemId: new ItemId(nameof(CustomSoftwareTelemetryEvent)),
                timestamp: eventTimestamp)
            {
                PublishingClientAppId = clientAppId
            };
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _logger.Debug($"Disposing {nameof(CustomSoftwareTelemetryCollectorHandler)}.");
                // Signal cancellation to all operations
                this._disposeCts.Cancel();

                // Stop and unsubscribe timers
                _debounceTimer.Stop();
                _hardRaiseTimer.Stop();
                // Stopped first, then detached and disposed, so these timers schedule no further
                // notification.
                _debounceTimer.Elapsed -= TimerElapsed;
                _hardRaiseTimer.Elapsed -= TimerElapsed;
                _debounceTimer.Dispose();
                _hardRaiseTimer.Dispose();

                // Clean up RPM trackers
                foreach (var appId in this._perAppRequestRates.Keys.ToList())
                {
                    // Keys are copied to a list first, so removal does not run over a live
                    // enumeration. TryRemove ensures each tracker is disposed only once.
                    if (_perAppRequestRates.TryRemove(appId, out var tracker))
                    {
                        tracker.Dispose();
                    }
                }
                // clear buffer
                this._eventsBuffer.Clear();
            }

            // Dispose of the CancellationTokenSource
            this._disposeCts.Dispose();

            // Set after cleanup, so a repeated Dispose returns early instead of cancelling or
            // disposing again.
            _disposed = true;
            _logger.Debug($"Disposed {nameof(CustomSoftwareTelemetryCollectorHandler)}.");
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
