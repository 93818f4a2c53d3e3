/*
 * Forwards each alert datatype item pushed to this observer as a real-time alert bundle through
 * the injected transmit delegate, but only when a transmission-flags plugin is found and reports
 * real-time transmission enabled. Null items are logged and dropped, while empty items are logged
 * as errors and still sent. Sending runs on a thread-pool task that OnNext blocks on, so the
 * notifying code waits for it, but failures are logged rather than rethrown. Completion and error
 * notifications only log a warning.
 */
using Torritix.DTM.Workflow;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;


namespace Torritix.DTM.Orchestration;

internal class RealtimeAlertObserver : DebugExProperty, IObserver<IAlertDatatypeItem>
{
    /// <summary>
    /// Callback that performs the upload; OnNext passes one wrapped item, the real-time alert
    /// bundle type, today's local date and no cancellation.
    /// </summary>
    public delegate Task TransmitFunc(
        IEnumerable<AlertDatatypeWithItem> alertDatatypeWithItems,
        BundleType bundleType,
        DateOnly targetDate, CancellationToken ct);

    private readonly TransmitFunc _transmitFunc;

    private readonly Type _type;

    private readonly IDtpLog? _log;

    private readonly CancellationToken _ct;

    public RealtimeAlertObserver(Type type, TransmitFunc transmitFunc, IDtpLog? log, CancellationToken ct) : base(log)
    {
        _type = type;
        _transmitFunc = transmitFunc;
        _log = log;
        _ct = ct;
    }

    /// <summary>
    /// Ends with ": " so each OnNext message is appended directly after the method prefix.
    /// </summary>
    private const string OnNextFqn = $"{nameof(RealtimeAlertObserver)}.{nameof(OnNext)}(): ";

    private const string OnErrorNotImplemented = $"{nameof(RealtimeAlertObserver)}.{nameof(OnError)}(): not implemented.";

    private const string OnCompletedNotImplemented = $"{nameof(RealtimeAlertObserver)}.{nameof(OnCompleted)}(): not implemented.";

    public void OnCompleted()
    {
        _log!.Warning($"{OnCompletedNotImplemented} ({_type.Name})");
    }

    public void OnError(Exception error)
    {
        _log!.Warning($"{OnErrorNotImplemented} ({_type.Name})");
    }

    public void OnNext(IAlertDatatypeItem? datatypeItem)
    {
        if (datatypeItem is null)
        {
            _log!.Warning($"{nameof(RealtimeAlertObserver)}.{nameof(OnNext)}(): null {_type.Name} datatype.");
            return;
        }

        // No return here, so an empty item is still transmitted after the error is logged.
        if (DatatypeItem.IsEmpty(datatypeItem))
        {
            // If ItemId.IsAll, the message just ends with "."; otherwise it ends with the item id
            // in quotes.
            var errMsg = $"{OnNextFqn}unexpected empty {_type.Name} datatype{(datatypeItem.ItemId.IsAll ? "." : $", item \"{datatypeItem.ItemId}\"")}";
            _log!.Error(errMsg);
        }

        // this is how we get "lighter weight" handling of errors raised above in modules
        // this method is invoked as the DatatypeAvailable event handler that originates in a module or modules
        // if the sequential method invocation in the method involves running modules themselves
        //     we can run into a recursion problem
        // so we need to invoke that asynchronously
        Task.Run
        (
            async () =>
            {
                try
                {
                    // The flags plugin is looked up again on every notification, so a change in
                    // its availability or setting takes effect on the next item.
                    var transmissionFlagProvider = await AgentInstance.Current.PluginManager.FindPluginByTypeAsync<ISupportAssistTransmissionFlagsProvider>().ConfigureAwait(false);

                    if (transmissionFlagProvider is not null &&
                        await transmissionFlagProvider.IsRealtimeTransmissionEnabledAsync().ConfigureAwait(false))
                    {
                        // CancellationToken.None means neither the constructor token nor anything
                        // else can cancel this upload.
                        await _transmitFunc.Invoke([new AlertDatatypeWithItem(_type, datatypeItem, string.Empty)], BundleType.RealTimeAlert, DateOnly.FromDateTime(DateTime.Today), CancellationToken.None).ConfigureAwait(false);
                    }
                    else
                    {
                        _log?.Info($"{nameof(RealtimeAlertObserver)}.{nameof(OnNext)}(): transmission of {_type.Name} datatype is disabled.");
                    }
                }
                catch (Exception ex)
                {
                    // Covers the plugin lookup, the flag check and the transmit call, so none of
                    // their exceptions escape to the waiting caller.
                    _log?.Error(ex, $"{OnNextFqn}exception while uploading a real-time alert {_type.Name}: {ex.Message}");
                }
            }).Wait();
    }
}
