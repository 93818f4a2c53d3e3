using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCollector;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Custom software telemetry collector plugin implementation.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class CustomSoftwareTelemetryCollector
        : BaseCollectorPlugin,
        IDisposable,
        IAdHocCollectionDatatypeCollector
    {
        private const string LogId = "CustSftTelCol";
        private const string Id = "{036e1d1e-8ef6-46eb-9a59-f75ab8d96a41}";
        private const string Name = "Custom Software Telemetry Collector";
        private const string Description = "Allows ad-hoc collection of custom software telemetry events";

        private readonly ICustomSoftwareTelemetryCollectorHandler _collectorHandler;

        /// <summary>
        /// Cancelled on dispose and linked into each call's token, so in-flight work sees shutdown
        /// even when the caller passed no token.
        /// </summary>
        private readonly CancellationTokenSource _disposeCts = new();
        private bool _disposed;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSoftwareTelemetryCollector"/> class with the specified agent.
        /// </summary>
        /// <remarks>
        /// This constructor requires an <see cref="IAgent"/> instance and initializes the collector handler with default
        /// settings.
        /// It is used by the product.
        /// </remarks>
        public CustomSoftwareTelemetryCollector(IAgent? agent) : this(
            timeManager: new TimeManager(),
            eventValidator: new EventValidator(new FileSystemUtility(), 
                new FileValidator(new FileSystemUtility()), EventValidationOptions.Defaults))
        {        
        }

        /// <summary>
        /// Initializes a new instance of the optioned <see cref="CustomSoftwareTelemetryCollector"/> class.
        /// </summary>
        /// <param name="timeManager">Time manager to get the current UTC time.</param>
        /// <param name="eventValidator">Validator for the recorded events.</param>
        /// <param name="options">Collector options; defaults are used when null.</param>
        public CustomSoftwareTelemetryCollector(ITimeManager timeManager, IEventValidator eventValidator, CustomSoftwareTelemetryCollectorOptions? options = null) : base(LogId)
        {
            if (options == null)
            {
                options = CustomSoftwareTelemetryCollectorOptions.Defaults;
            }
            // The handler owns buffering, throttling and notification. This plugin only forwards
            // its DatatypeValueChanged event and disposes it along with itself.
            this._collectorHandler = 
                new CustomSoftwareTelemetryCollectorHandler(
                    logger: DtpLog.Create("CustSftTelHnd"), 
                    timeManager: timeManager, 
                    eventValidator: eventValidator,
                    options: options);
            this._collectorHandler.DatatypeValueChanged += CollectorHandler_DatatypeValueChanged;
            _log.Debug("Initialized with default collection handler.");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSoftwareTelemetryCollector"/> class with a custom collector handler.
        /// </summary>
        /// <param name="collectorHandler">Custom collector handler.</param>
        public CustomSoftwareTelemetryCollector(
            ICustomSoftwareTelemetryCollectorHandler collectorHandler) : base(LogId)
        {
            // The supplied handler is disposed with this plugin if it implements IDisposable, so
            // it should not be shared with another owner.
            this._collectorHandler = collectorHandler;
            this._collectorHandler.DatatypeValueChanged += CollectorHandler_DatatypeValueChanged;
        }

        #region Plugin Overrides
        /// <summary>
        /// Called when the plugin is stopping.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            // Stopping is final: after this, recording and collection throw
            // ObjectDisposedException.
            this.Dispose();
        }
        #endregion Plugin Overrides
        #region IAdHocCollectionDatatypeCollector Implementation
        /// <summary>
        /// Records a new custom software telemetry event locally for collection.
        /// </summary>
        /// <param name="clientAppId">The client application ID.</param>
        /// <param name="record">The record containing the event data.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Task for recording the event.</returns>
        public async Task RecordAdHocCollectionDatatypeAsync(
            ClientAppId clientAppId,
            AdHocCollectionDatatypeRecord record,
            CancellationToken cancellationToken = default)
        {
            _log.Trace("Entering RecordAdHocCollectionDatatypeAsync.");
            // Checked before any token work, so a stopped plugin fails with a logged
            // ObjectDisposedException naming this class.
            ThrowIfDisposed();
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, this._disposeCts.Token);
            var linkedToken = linkedCts.Token;
            // Fail fast if the caller's token or disposal has already cancelled, before any
            // validation or throttling work is done.
            linkedToken.ThrowIfCancellationRequested();
            // The type check precedes the cast, so a wrong datatype surfaces as ArgumentException
            // rather than InvalidCastException.
            this.ThrowIfNotCustomSoftwareTelemetryEventType(record);
            var eventValue = (CustomSoftwareTelemetryEvent)record.Datatype;
            // The record's own timestamp is kept as the event time, not the moment it was recorded
            // here.
            await this._collectorHandler.RecordEventAsync(clientAppId, record.Timestamp, eventValue, record.AssociatedFile, linkedToken).ConfigureAwait(false);
            _log.Trace("Exiting RecordAdHocCollectionDatatypeAsync.");
        }
        #endregion IAdHocCollectionDatatypeCollector Implementation

        /// <summary>
        /// Collects custom software telemetry events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> CollectCustomSoftwareTelemetryEvents(ItemId itemId, CancellationToken cancellationToken = default)
        {
            _log.Trace("Entering CollectCustomSoftwareTelemetryEvents.");
            this.ThrowIfDisposed();
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, this._disposeCts.Token);
            var linkedToken = linkedCts.Token;
            linkedToken.ThrowIfCancellationRequested();
            // The handler removes what it returns from its buffer, so each buffered event is
            // returned by one collection only.
            var results = this._collectorHandler.CollectEvents(itemId, linkedToken);
            _log.Debug($"Collected {results.Count} custom software telemetry events.");
            _log.Trace("Exiting CollectCustomSoftwareTelemetryEvents.");
            return results;
        }

        private void CollectorHandler_DatatypeValueChanged(object? sender, DatatypeValueChangedArg e)
        {
            _log.Debug("Raising DatatypeValueChanged event.");
            // Re-raised as this plugin's own notification, so subscribers of the collector learn
            // that buffered events are ready to collect.
            this.OnDatatypeValueChanged(e);
        }

        private void ThrowIfNotCustomSoftwareTelemetryEventType(AdHocCollectionDatatypeRecord record)
        {
            if (!(record.Datatype is CustomSoftwareTelemetryEvent))
            {
                var msg = $"Invalid datatype. Was expecting {nameof(CustomSoftwareTelemetryEvent)} type.";
                _log.Error(msg);
                // The parameter name points at the nested property that failed the check, not at
                // the record as a whole.
                throw new ArgumentException(msg, "record.Datatype");
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                _log.Warning(StringResource.DisposedObjectOperationMessage);
                throw new ObjectDisposedException(nameof(CustomSoftwareTelemetryCollector));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _log.Debug($"Disposing {nameof(CustomSoftwareTelemetryCollector)}.");
                // Signal cancellation to all operations
                this._disposeCts.Cancel();
                // Detached after cancellation is signalled and before the handler is disposed, so
                // no handler notification reaches a plugin that is shutting down.
                this._collectorHandler.DatatypeValueChanged -= CollectorHandler_DatatypeValueChanged;
                // Dispose managed state (managed objects)
                (_collectorHandler as IDisposable)?.Dispose();
            }
            // Dispose of the CancellationTokenSource
            this._disposeCts.Dispose();
            // Set after cleanup, so a second Dispose call returns early instead of cancelling or
            // disposing again.
            _disposed = true;
            _log.Debug($"Disposed {nameof(CustomSoftwareTelemetryCollector)}.");
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
