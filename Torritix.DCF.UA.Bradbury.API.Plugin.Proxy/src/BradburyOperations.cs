/*
 * Gives client applications one static entry point for scanning, downloading and applying updates
 * through an `UpdateClient`, and relays progress and service notifications as static events. Each
 * operation has two parts: a synchronous precheck that validates input and the shared
 * `ServiceStateMonitor`'s state, and an async call that maps model types to library types, runs
 * the client call on a pool thread, maps the result back and keeps it in static properties.
 * Monitor progress is copied into one `OperationProgressChangedEventArgs` per call and raised
 * under `_ProgressEventLock`, and the finally block raises that object once more as the final
 * response or error. The async operations do not run the prechecks themselves. The static
 * `CancellationTokenSource` links a running call to monitor state changes, and
 * `SSMNotificationEventHandler` turns monitor notifications into the catalog, self-update,
 * telemetry, user-activity and proxy events.
 */
using Torritix.Obviria.Configuration;
using Torritix.Obviria.FrameworkCore;
using Torritix.Obviria.Logger;
using Torritix.Obviria.Update;
using Torritix.DCF.UA.Bradbury.API.Models;
using Torritix.DCF.UA.Bradbury.API.Plugin.Proxy.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// Every member is static, so the monitor, the current token source, the stored results and
    /// every event subscription are shared by all callers in the process, and overlapping
    /// operations read and write the same fields.
    /// </summary>
    public class BradburyOperations
    {
        /// <summary>
        /// Guards adding and removing progress handlers, and every raise of the progress event
        /// takes it too. Handlers are therefore never changed during an invoke, and raises from
        /// different threads run one after another.
        /// </summary>
        private static readonly object _ProgressEventLock = new object();
        /// <summary>
        /// Guards only adding and removing telemetry handlers; the raise in
        /// `SSMNotificationEventHandler` does not take this lock.
        /// </summary>
        private static readonly object _TelemetryEventLock = new object();

        private static readonly ILog _Logger = LogManager.GetLogger(typeof(BradburyOperations));
        /// <summary>
        /// The process-wide monitor that every precheck, `GetProgress` and `CheckServiceStateAsync`
        /// read. `ApplyUpdatesAsync` replaces it with a new client instance, and every later read
        /// uses that replacement.
        /// </summary>
        private static ServiceStateMonitor _monitor = StateMonitorFactory.CreateClientInstance();

        /// <summary>
        /// Points to the token source of the operation currently running inside its using block,
        /// and is null otherwise. `MonitorStateChangedEvent` cancels through this field, and each
        /// async operation clears it in its finally block.
        /// </summary>
        private static System.Threading.CancellationTokenSource CancellationTokenSource = null;

        /// <summary>
        /// Backing delegate for the public progress event; it is read and invoked only while
        /// `_ProgressEventLock` is held.
        /// </summary>
        private static event EventHandler<OperationProgressChangedEventArgs> _RaiseProgressChangedEventProxy;

        /// <summary>
        /// Backing delegate for `TelemetryEventProxy`, invoked when a telemetry notification
        /// arrives.
        /// </summary>
        private static event EventHandler<TelemetryEvent> _TelemetryEventProxy;

        /// <summary>
        /// Runs once before the first static member is used, so the service property cache and the
        /// notification subscription exist before any operation or precheck runs.
        /// </summary>
        static BradburyOperations()
        {
            //for getting the final service state. as this will cache the current service state existing in registry.
            Torritix.Obviria.Configuration.ConfigManager.Configure(typeof(ServiceProperties), new Torritix.Obviria.Configuration.Provider.CacheProvider(ServiceStorage.ServiceRegistryStorage));
            // `WeakEventManager` finds the event by the string name, so this name must match the
            // monitor's event exactly; otherwise `AddHandler` throws while the type initializes.
            WeakEventManager<ServiceStateMonitor, Obviria.Configuration.NotificationEventArgs>.AddHandler(_monitor, "NotificationEvent", new EventHandler<Obviria.Configuration.NotificationEventArgs>(SSMNotificationEventHandler));
        }

        /// <summary>
        /// This event will get triggered whenver the progress on the update installations
        /// </summary>
        public static event EventHandler<OperationProgressChangedEventArgs> RaiseProgressChangedEventProxy
        {
            // Both accessors change the delegate under the same lock that is held while the event
            // is raised.
            add { lock (_ProgressEventLock) { _RaiseProgressChangedEventProxy += value; } }
            remove { lock (_ProgressEventLock) { _RaiseProgressChangedEventProxy -= value; } }
        }

        /// <summary>
        /// Public wrapper over `_TelemetryEventProxy`; subscribers receive the `TelemetryEvent`
        /// deserialized from a monitor notification.
        /// </summary>
        public static event EventHandler<TelemetryEvent> TelemetryEventProxy
        {
            add { lock (_TelemetryEventLock) { _TelemetryEventProxy += value; } }
            remove { lock (_TelemetryEventLock) { _TelemetryEventProxy -= value; } }
        }

        /// <summary>
        /// This event will be triggered whenver the catalog is changed
        /// </summary>
        public static event EventHandler CatalogChangedEventProxy;


        /// <summary>
        /// Gets ExtendedApplicableUpdatesData from Obviria
        /// </summary>
        private static Obviria.Update.ExtendedApplicableUpdatesData ApplicableUpdatesExtendedScanData { get; set; }

        /// <summary>
        /// Gets ExtendedApplicableUpdatesData for Bradbury.
        /// </summary>
        /// <value>The applicable updates extended scan data.</value>
        private static ExtendedApplicableUpdatesData ApplicableUpdatesExtendedScanDataModel { get; set; }

        /// <summary>
        /// Gets ExtendedUpdatesApplyResult for Obviria
        /// </summary>
        /// <value>The updates apply results.</value>
        private static Obviria.Update.ExtendedUpdatesApplyResult UpdatesApplyResults { get; set; }

        /// <summary>
        /// Gets ExtendedUpdatesApplyResult for Bradbury
        /// </summary>
        /// <value>The updates apply results model.</value>
        private static ExtendedUpdatesApplyResult UpdatesApplyResultsModel { get; set; }
        /// <summary>
        /// Raw download result returned by the update client; `DownloadUpdatesAsync` overwrites it
        /// on each successful run.
        /// </summary>
        private static Obviria.Update.UpdatesDownloadResult UpdatesDownloadResult { get; set; }
        /// <summary>
        /// Mapped copy of `UpdatesDownloadResult` that `DownloadUpdatesAsync` returns. It is reset
        /// to null at the start of each call, so a failed call returns null instead of an earlier
        /// result.
        /// </summary>
        private static UpdatesDownloadResult UpdatesDownloadResultModel { get; set; }

        /// <summary>
        /// Raised from `SSMNotificationEventHandler` with the self-update payload deserialized from
        /// the notification text.
        /// </summary>
        public static event EventHandler<SelfUpdateNotificationInfo> SelfUpdateNotificationEventProxy;




        /// <summary>
        /// This method is used to check whether the Bradbury service is available for processing a new operation or not.
        /// </summary>
        /// <param name="clientRequestID">A unique identifier used to identify and correlate every call</param>
        /// <param name="appInfo">An instance of <see cref="ApplicationInfo"/> class</param>
        /// <param name="extendedParameters">Reserved. Not being used.</param>
        /// <returns>true if current service state is available, else false</returns>
        public static bool GetApplicableUpdatesDataAsyncPrecheck(string clientRequestID, ApplicationInfo appInfo,
            ProxyInfo proxyCredentials = default(ProxyInfo), Uri catalogLocation = default(Uri),
            Dictionary<string, object> extendedParameters = default(Dictionary<string, object>))
        {
            _Logger.Info($"Started Operation Name = GetApplicableUpdatesDataAsyncPrecheck, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            // The args object is created before validation so that every failure path can write
            // error and progress data into it before it is raised to subscribers.
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();
            operationProgressChangedEventArgs.ClientRequestID = clientRequestID;
            operationProgressChangedEventArgs.OperationInfo = new OperationInfo
            {
                Owner = appInfo.Name
            };
            // Starts true and becomes false either when the service is not available or when any
            // check throws. The method returns true only when every check passes and the monitor
            // reports available.
            bool isPrecheckSuccessful = true;
            try
            {
                // A whitespace-only request ID is rejected here, and the `ArgumentException` makes
                // the catch pass true as the final flag to `setErrorInfo`.
                if (string.IsNullOrWhiteSpace(clientRequestID) || appInfo == null || string.IsNullOrWhiteSpace(appInfo.Name))
                {
                    throw new ArgumentException($"Incorrect input for app info or client request ID.");
                }

                // Any exception from this availability call is caught below, fills the error info
                // and makes the method return false.
                Service.ServiceManager.CheckServiceAvailability();

                // The checks run in a fixed order: reboot pending, self update, chained update,
                // blocked, busy, not available. The first one that matches decides the exception,
                // so a pending reboot is reported even when the service is also busy.
                if (ServiceStateMonitor.IsRebootNeeded(_monitor.CurrentServiceState))
                {
                    throw new RebootPendingException($"A reboot is pending to apply the previous update. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                if (ServiceStateMonitor.IsSelfUpdate(_monitor.CurrentServiceState))
                {
                    // Fills the args with the monitor's live progress and returns it as text for
                    // the exception message; the args keep that progress when the catch raises
                    // them.
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new SelfUpdateException($"Service is blocked for applying self update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                if(ServiceStateMonitor.IsChainedUpdate(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ChainedUpdateException($"Service is blocked for applying chained update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");

                }

                // A blocked service throws without collecting progress, unlike the self-update,
                // chained and busy cases.
                if (_monitor.IsBlocked)
                {
                    throw new ServiceBlockedException($"Service is blocked for OOBE or Starting or Stopping or ShuttingDown. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                // For a busy service, the text from `GetProgress` includes the current owner,
                // stage and completion, which tells the caller what occupies the service.
                if (_monitor.IsBusy)
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ServiceBusyException($"Service currently busy. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                // This case throws nothing, so the method returns false without raising the
                // progress event; only the catch block raises it.
                if (!_monitor.IsAvailable)
                {
                    //Don't throw a general exception -> Form the service state and return it in operationProgressChangedEventArgs event.
                    isPrecheckSuccessful = false;
                }

                _Logger.Info($"Operation Name = {nameof(GetApplicableUpdatesDataAsyncPrecheck)}, Owner = {appInfo.Name}, Version = {appInfo.Version}, isPrecheckSuccessful = {isPrecheckSuccessful}");
            }
            catch (Exception ex)
            {
                // Only input-validation errors pass true as the last argument of
                // `Helper.setErrorInfo`; service-state and availability errors pass false.
                if (ex is ArgumentException)
                {
                    Helper.setErrorInfo(nameof(GetApplicableUpdatesDataAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, true);
                }
                else
                {
                    Helper.setErrorInfo(nameof(GetApplicableUpdatesDataAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, false);
                }
                isPrecheckSuccessful = false;

                //Getting current progress details and sending to client in operationProgressChangedEventArgs
                GetProgress(clientRequestID, operationProgressChangedEventArgs);

                // The event is raised with a null sender; subscribers tell calls apart by the
                // `ClientRequestID` carried in the args.
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
            }
            return isPrecheckSuccessful;
        }

        /// <summary>
        /// Runs an applicability scan: subscribes to monitor progress, runs the client scan on a
        /// pool thread, maps the result to the model type, adds diagnostic lists and raises a final
        /// progress event. It returns the mapped data, or null when anything throws, because the
        /// catch reports errors through the event only.
        /// </summary>
        public static async Task<ExtendedApplicableUpdatesData> GetApplicableUpdatesDataAsync(string clientRequestID, ApplicationInfo appInfo,
            ProxyInfo proxyCredentials = default(ProxyInfo), Uri catalogLocation = default(Uri),
            Dictionary<string, object> extendedParameters = default(Dictionary<string, object>))
        {
            _Logger.Info($"Started operation Operation Name = GetApplicableUpdatesDataAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            #region Log Parameters
            // Runs before any password encryption, so the parameters are logged as the caller
            // passed them, with the masking that `LogParameters` applies.
            LogParameters(clientRequestID, proxyCredentials: proxyCredentials, catalogLocation: catalogLocation, extendedParameters: extendedParameters);
            #endregion
            // Clears the earlier scan result so that a failed call returns null.
            ApplicableUpdatesExtendedScanDataModel = null;
            // `ClientRequestID` is not set here; `ProgressChangeDetails` sets it on every progress
            // event, and `Helper.HandleException` receives the ID on failure.
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();

            // The handler is kept in a local so the same delegate instance can be removed in
            // finally; it copies each monitor progress event into this call's args and raises
            // them.
            System.EventHandler<Obviria.Configuration.OperationProgressChangedEventArgs> x = (sender, e) =>
            {
                ProgressChangeDetails(clientRequestID, appInfo, e, operationProgressChangedEventArgs);
            };
            try
            {
                // The source exists only for this call; while `CancellationTokenSource` points to
                // it, a monitor state change to stopping or stopped cancels the scan.
                using (var tokenSource = new System.Threading.CancellationTokenSource())
                {
                    // Maps the model `ApplicationInfo` to the library type that the update client
                    // constructor takes.
                    Obviria.Update.ApplicationInfo obviriaAppinfo = Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appInfo);
                    using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(obviriaAppinfo))
                    {
                        // Published before the call starts so that `MonitorStateChangedEvent` can
                        // cancel the token while the scan runs.
                        CancellationTokenSource = tokenSource;
                        // Configuration change and complete notification.
                        _monitor.StateChangedEvent += MonitorStateChangedEvent;
                        // From here on, every monitor progress event raises
                        // `RaiseProgressChangedEventProxy` with this call's args until finally
                        // removes the handler.
                        _monitor.ProgressChangedEvent += x;
                        // No handler is attached to this `Progress` instance, so its reports go
                        // nowhere; clients get progress through the monitor's
                        // `ProgressChangedEvent` instead.
                        System.IProgress<Obviria.Update.OperationProgress> progress = new System.Progress<Obviria.Update.OperationProgress>();
                        // Changes the entries of `extendedParameters` in place before the same
                        // dictionary is passed to the client.
                        Encryption.EncryptPasswords(extendedParameters, false);
                        // `.Result` blocks a pool thread until the client task ends, and a fault
                        // surfaces as an `AggregateException` in the catch below. Because of
                        // `ConfigureAwait(false)`, the rest of the method and the finally block
                        // run on a pool thread.
                        await Task.Run(() => ApplicableUpdatesExtendedScanData =
                                        updateClient.GetApplicableUpdatesDataAsync(tokenSource.Token, progress, null,
                                                                                    CastAndEncryptProxyInfo(proxyCredentials),
                                                                                    catalogLocation,
                                                                                    extendedParameters,
                                                                                    false).Result).ConfigureAwait(false);
                        //overwriting base properties for bradbury
                        ApplicableUpdatesExtendedScanDataModel = Extensions<Obviria.Update.ExtendedApplicableUpdatesData, ExtendedApplicableUpdatesData>.Cast(ApplicableUpdatesExtendedScanData);
                        // The update list is mapped on its own after the whole-object cast and
                        // replaces whatever that cast placed in `PdkUpdates`.
                        ApplicableUpdatesExtendedScanDataModel.PdkUpdates = Extensions<List<Obviria.Update.TorritixUpdatePackageInfo>, List<TorritixUpdatePackageInfo>>.Cast(ApplicableUpdatesExtendedScanData.PdkUpdates);

                        // `SetScanResultValues` reads both static properties, so it must run after
                        // both have been assigned.
                        SetScanResultValues(ApplicableUpdatesExtendedScanData);

                        // The result travels in the event as well as in the return value;
                        // `IsFinalResponse` is set only on this success path.
                        operationProgressChangedEventArgs.ExtendedApplicableUpdatesData = ApplicableUpdatesExtendedScanDataModel;
                        operationProgressChangedEventArgs.IsFinalResponse = true;
                        _Logger.Info($"Operation Completed Operation Name = GetApplicableUpdatesDataAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");

                    }
                }

            }
            catch (Exception ex)
            {
                // Fills the args with error details. The static model stays null, so the method
                // returns null.
                Helper.HandleException(_monitor, nameof(GetApplicableUpdatesDataAsync), operationProgressChangedEventArgs, clientRequestID, appInfo, ex,
             "The request failed to complete.");
            }
            finally
            {
                // Runs on success and on failure alike, so subscribers always get one final event:
                // with the scan data on success, or with the error filled in by `HandleException`.
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
                _monitor.StateChangedEvent -= MonitorStateChangedEvent;
                _monitor.ProgressChangedEvent -= x;
                // Cleared so that a later stop of the service does not reach a source that belongs
                // to a finished call.
                CancellationTokenSource = null;
            }
            // Returns the static model, which a later overlapping scan may already have replaced.
            return ApplicableUpdatesExtendedScanDataModel;
        }

        /// <summary>
        /// Same order of state checks as the scan precheck. Here the request ID is checked with
        /// `IsNullOrEmpty`, so a whitespace-only ID passes, and the update list must contain at
        /// least one item.
        /// </summary>
        public static bool ApplyUpdatesAsyncPrecheck(string clientRequestID, ApplicationInfo appInfo,
            List<TorritixUpdatePackageInfo> updateComponents,
            ProxyInfo proxyCredentials = default(ProxyInfo), Uri catalogLocation = default(Uri),
            Dictionary<string, object> extendedParameters = default(Dictionary<string, object>))
        {
            _Logger.Info($"Started operation Operation Name = ApplyUpdatesAsyncPrecheck, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();
            operationProgressChangedEventArgs.ClientRequestID = clientRequestID;
            operationProgressChangedEventArgs.OperationInfo = new OperationInfo
            {
                Owner = appInfo.Name
            };
            bool isPrecheckSuccessful = true;
            try
            {
                if (string.IsNullOrEmpty(clientRequestID) || appInfo == null || string.IsNullOrWhiteSpace(appInfo.Name))
                {
                    throw new ArgumentException($"Incorrect input for app info or client request ID.");

                }
                // A null or empty list counts as an input error and is reported with the
                // input-error flag set.
                if (updateComponents == null || updateComponents.Count <= 0)
                {
                    throw new ArgumentException($"There are no updates to be processed.");
                }

                Service.ServiceManager.CheckServiceAvailability();

                if (ServiceStateMonitor.IsRebootNeeded(_monitor.CurrentServiceState))
                {
                    throw new RebootPendingException($"A reboot is pending to apply the previous update. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                if (ServiceStateMonitor.IsSelfUpdate(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new SelfUpdateException($"Service is blocked for applying self update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                if (ServiceStateMonitor.IsChainedUpdate(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ChainedUpdateException($"Service is blocked for applying chained update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                if (_monitor.IsBlocked)
                {
                    throw new ServiceBlockedException($"Service is blocked for OOBE or Starting or Stopping or ShuttingDown. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                if (_monitor.IsBusy)
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ServiceBusyException($"Service currently busy. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                // The not-available case is handled as in the scan precheck: the method returns
                // false and raises no event.
                if (!_monitor.IsAvailable)
                {
                    //Don't throw a general exception -> Form the service state and return it in operationProgressChangedEventArgs event.
                    isPrecheckSuccessful = false;
                }

                _Logger.Info($"Operation Name = {nameof(ApplyUpdatesAsyncPrecheck)}, Owner = {appInfo.Name}, Version = {appInfo.Version}, isPrecheckSuccessful = {isPrecheckSuccessful}");

            }
            catch (Exception ex)
            {
                if (ex is ArgumentException)
                {
                    Helper.setErrorInfo(nameof(ApplyUpdatesAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, true);
                }
                else
                {
                    Helper.setErrorInfo(nameof(ApplyUpdatesAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, false);
                }
                isPrecheckSuccessful = false;

                //Getting current progress details and sending to client in operationProgressChangedEventArgs
                GetProgress(clientRequestID, operationProgressChangedEventArgs);
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
            }
            return isPrecheckSuccessful;
        }

        /// <summary>
        /// Applies the given packages. It first swaps the shared monitor for a new client instance
        /// and moves the notification handler to it, then runs the client's apply on a pool thread
        /// and maps the result. It records not-applicable information in the model, marks the
        /// result cancelled if the last progress asked for cancellation, logs the return codes and
        /// raises a final event.
        /// </summary>
        public static async Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(string clientRequestID,
            ApplicationInfo appInfo,
            List<TorritixUpdatePackageInfo> updateComponents,
            ProxyInfo proxyCredentials = default(ProxyInfo), Uri catalogLocation = default(Uri),
            Dictionary<string, object> extendedParameters = default(Dictionary<string, object>))
        {
            _Logger.Info($"Started operation Operation Name = ApplyUpdatesAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            #region Log Parameters
            // The parameter log lists the release ID and name of each package before the call
            // starts.
            LogParameters(clientRequestID, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            #endregion
            // Cleared so that a failed apply returns null instead of an earlier result.
            UpdatesApplyResultsModel = null;
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();

            System.EventHandler<Obviria.Configuration.OperationProgressChangedEventArgs> x = (sender, e) =>
            {
                ProgressChangeDetails(clientRequestID, appInfo, e, operationProgressChangedEventArgs);
            };
            try
            {
                using (var tokenSource = new System.Threading.CancellationTokenSource())
                {
                    Obviria.Update.ApplicationInfo obviriaAppinfo = Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appInfo);
                    using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(obviriaAppinfo))
                    {
                        CancellationTokenSource = tokenSource;
                        // Configuration change and complete notification.
                        WeakEventManager<ServiceStateMonitor, Obviria.Configuration.NotificationEventArgs>.RemoveHandler(_monitor, "NotificationEvent", new EventHandler<Obviria.Configuration.NotificationEventArgs>(SSMNotificationEventHandler));
                        // `_monitor` is static, so every later precheck, progress read and
                        // `CheckServiceStateAsync` call uses this new instance.
                        _monitor = StateMonitorFactory.CreateClientInstance();
                        WeakEventManager<ServiceStateMonitor, Obviria.Configuration.NotificationEventArgs>.AddHandler(_monitor, "NotificationEvent", new EventHandler<Obviria.Configuration.NotificationEventArgs>(SSMNotificationEventHandler));
                        _monitor.StateChangedEvent += MonitorStateChangedEvent;
                        _monitor.ProgressChangedEvent += x;
                        System.IProgress<Obviria.Update.OperationProgress> progress = new System.Progress<Obviria.Update.OperationProgress>();

                        // Maps the model package list to the library list type that
                        // `ApplyUpdatesAsync` on the client takes.
                        List<Obviria.Update.TorritixUpdatePackageInfo> torritixPackageInfoList = Extensions<List<TorritixUpdatePackageInfo>, List<Obviria.Update.TorritixUpdatePackageInfo>>.Cast(updateComponents);
                        Encryption.EncryptPasswords(extendedParameters, false);
                        // Blocks a pool thread on `.Result`, so a client fault arrives in the
                        // catch as an `AggregateException`.
                        await Task.Run(() => UpdatesApplyResults =
                                        updateClient.ApplyUpdatesAsync(torritixPackageInfoList,
                                                                      tokenSource.Token,
                                                                      false,
                                                                      progress,
                                                                      CastAndEncryptProxyInfo(proxyCredentials),
                                                                      catalogLocation,
                                                                      extendedParameters,
                                                                      false).Result).ConfigureAwait(false);
                        //overwriting base properties for bradbury
                        UpdatesApplyResultsModel = Extensions<Obviria.Update.ExtendedUpdatesApplyResult, ExtendedUpdatesApplyResult>.Cast(UpdatesApplyResults);
                        // Must run after `UpdatesApplyResultsModel` is assigned, because
                        // `SetApplyResultValues` writes into that static model.
                        SetApplyResultValues(UpdatesApplyResults);
                        // `IsCancellationRequested` is set only by `ProgressChangeDetails` from
                        // monitor progress. If the last progress event asked for cancellation, the
                        // final response is marked cancelled.
                        if (operationProgressChangedEventArgs.IsCancellationRequested)
                        {
                            operationProgressChangedEventArgs.IsCancelled = true;
                        }

                        operationProgressChangedEventArgs.ExtendedUpdatesApplyResult = UpdatesApplyResultsModel;
                        operationProgressChangedEventArgs.IsFinalResponse = true;
                        _Logger.Info($"Operation Completed Operation Name = ApplyUpdatesAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");
                        // Logs the return code of each package and any not-applicable information
                        // from the model's extended results.
                        LogApplyReturnCodes(UpdatesApplyResultsModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.HandleException(_monitor, nameof(ApplyUpdatesAsync), operationProgressChangedEventArgs, clientRequestID, appInfo, ex,
              "The request failed to complete.");
            }
            finally
            {
                // Here the progress handler is removed before the final raise, so no monitor
                // progress event for this call can follow the final one.
                _monitor.StateChangedEvent -= MonitorStateChangedEvent;
                _monitor.ProgressChangedEvent -= x;
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
                CancellationTokenSource = null;
            }
            return UpdatesApplyResultsModel;
        }

        /// <summary>
        /// Same validation and state checks as the apply precheck: a non-empty request ID, an app
        /// name and at least one package.
        /// </summary>
        public static bool DownloadUpdatesAsyncPrecheck(string clientRequestID, ApplicationInfo appInfo,
            List<TorritixUpdatePackageInfo> updateComponents,
            ProxyInfo proxyCredentials = default(ProxyInfo), Uri catalogLocation = default(Uri),
            Dictionary<string, object> extendedParameters = default(Dictionary<string, object>))
        {
            _Logger.Info($"Started operation Operation Name = DownloadUpdatesAsyncPrecheck, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();
            operationProgressChangedEventArgs.ClientRequestID = clientRequestID;
            operationProgressChangedEventArgs.OperationInfo = new OperationInfo
            {
                Owner = appInfo.Name
            };
            bool isPrecheckSuccessful = true;
            try
            {
                if (string.IsNullOrEmpty(clientRequestID) || appInfo == null || string.IsNullOrWhiteSpace(appInfo.Name))
                {
                    throw new ArgumentException($"Incorrect input for app info or client request ID.");

                }
                if (updateComponents == null || updateComponents.Count <= 0)
                {
                    throw new ArgumentException($"There are no updates to be processed.");
                }

                Service.ServiceManager.CheckServiceAvailability();

                if (ServiceStateMonitor.IsRebootNeeded(_monitor.CurrentServiceState))
                {
                    throw new RebootPendingException($"A reboot is pending to apply the previous update. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                if (ServiceStateMonitor.IsSelfUpdate(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new SelfUpdateException($"Service is blocked for applying self update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                if (ServiceStateMonitor.IsChainedUpdate(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ChainedUpdateException($"Service is blocked for applying chained update. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                if (_monitor.IsBlocked)
                {
                    throw new ServiceBlockedException($"Service is blocked for OOBE or Starting or Stopping or ShuttingDown. CurrentServiceState: {_monitor.CurrentServiceState} Owner: {appInfo.Name} Version: {appInfo.Version}");
                }

                if (_monitor.IsBusy)
                {
                    string operationProgress = GetProgress(clientRequestID, operationProgressChangedEventArgs);
                    throw new ServiceBusyException($"Service currently busy. \r\nCurrentServiceState: {_monitor.CurrentServiceState} \r\nOperationProgressDetails -> {operationProgress} \r\n");
                }

                // Returns false without raising an event, as in the other prechecks.
                if (!_monitor.IsAvailable)
                {
                    //Don't throw a general exception -> Form the service state and return it in operationProgressChangedEventArgs event.
                    isPrecheckSuccessful = false;
                }

                _Logger.Info($"Operation Name = {nameof(DownloadUpdatesAsyncPrecheck)}, Owner = {appInfo.Name}, Version = {appInfo.Version}, isPrecheckSuccessful = {isPrecheckSuccessful}");

            }
            catch (Exception ex)
            {
                if (ex is ArgumentException)
                {
                    Helper.setErrorInfo(nameof(DownloadUpdatesAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, true);
                }
                else
                {
                    Helper.setErrorInfo(nameof(DownloadUpdatesAsyncPrecheck), operationProgressChangedEventArgs, appInfo, ex, ex.Message, false);
                }
                isPrecheckSuccessful = false;

                //Getting current progress details and sending to client in operationProgressChangedEventArgs
                GetProgress(clientRequestID, operationProgressChangedEventArgs);
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
            }
            return isPrecheckSuccessful;
        }

        /// <summary>
        /// Unlike the scan and apply methods, these parameters have no default values, so callers
        /// must pass proxy, catalog and extended parameters explicitly.
        /// </summary>
        public static async Task<UpdatesDownloadResult> DownloadUpdatesAsync(string clientRequestID,
            ApplicationInfo appInfo,
            List<TorritixUpdatePackageInfo> updateComponents,
            ProxyInfo proxyCredentials,
            Uri catalogLocation,
            Dictionary<string, object> extendedParameters)
        {
            _Logger.Info($"Started operation Operation Name = DownloadUpdatesAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");
            #region Log Parameters
            LogParameters(clientRequestID, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            #endregion 

            // Cleared so that a failed download returns null.
            UpdatesDownloadResultModel = null;
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();

            System.EventHandler<Obviria.Configuration.OperationProgressChangedEventArgs> x = (sender, e) =>
            {
                ProgressChangeDetails(clientRequestID, appInfo, e, operationProgressChangedEventArgs);
            };
            try
            {
                using (var tokenSource = new System.Threading.CancellationTokenSource())
                {
                    Obviria.Update.ApplicationInfo obviriaAppinfo = Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appInfo);
                    using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(obviriaAppinfo))
                    {
                        // Published so that `MonitorStateChangedEvent` can cancel the download
                        // while it runs.
                        CancellationTokenSource = tokenSource;
                        StateMonitorFactory.GetInstance();
                        // Configuration change and complete notification.
                        _monitor.StateChangedEvent += MonitorStateChangedEvent;
                        _monitor.ProgressChangedEvent += x;
                        System.IProgress<Obviria.Update.OperationProgress> progress = new System.Progress<Obviria.Update.OperationProgress>();

                        // Maps the model package list to the library type before the download
                        // call.
                        List<Obviria.Update.TorritixUpdatePackageInfo> updateComponentsMapped = Extensions<List<TorritixUpdatePackageInfo>, List<Obviria.Update.TorritixUpdatePackageInfo>>.Cast(updateComponents);
                        Encryption.EncryptPasswords(extendedParameters, false);
                        // Blocks a pool thread until the download ends; faults reach the catch as
                        // an `AggregateException`.
                        await Task.Run(() => UpdatesDownloadResult =
                                        updateClient.DownloadUpdatesAsync(updateComponentsMapped,
                                                                          tokenSource.Token,
                                                                          progress,
                                                                          CastAndEncryptProxyInfo(proxyCredentials),
                                                                          catalogLocation,
                                                                          extendedParameters).Result).ConfigureAwait(false);
                        //overwriting base properties for bradbury
                        UpdatesDownloadResultModel = Extensions<Obviria.Update.UpdatesDownloadResult, UpdatesDownloadResult>.Cast(UpdatesDownloadResult);

                        // The final download result is sent in the event and also returned.
                        operationProgressChangedEventArgs.UpdatesDownloadResult = UpdatesDownloadResultModel;
                        operationProgressChangedEventArgs.IsFinalResponse = true;
                        _Logger.Info($"Operation Completed Operation Name = DownloadUpdatesAsync, Owner = {appInfo.Name}, Version = {appInfo.Version}");
                        // Returns immediately when the model is null; otherwise it logs one entry
                        // per package with its return code.
                        LogDownloadReturnCodes(UpdatesDownloadResultModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.HandleException(_monitor, nameof(DownloadUpdatesAsync), operationProgressChangedEventArgs, clientRequestID, appInfo, ex,
            "The request failed to complete.");
            }
            finally
            {
                // The monitor handlers are removed before the final raise, so the final event is
                // the last one this call sends.
                _monitor.StateChangedEvent -= MonitorStateChangedEvent;
                _monitor.ProgressChangedEvent -= x;
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs);
                }
                CancellationTokenSource = null;
            }
            return UpdatesDownloadResultModel;
        }

        /// <summary>
        /// Contains no await, so it runs synchronously on the caller's thread, and its exceptions,
        /// including one from a null `appinfo`, are stored in the returned task.
        /// </summary>
        public static async Task<DateTime> GetLastCheckForUpdate(string clientRequestID, ApplicationInfo appinfo)
        {
            _Logger.Info($"Started operation Operation Name = GetLastCheckForUpdate, Owner = {appinfo.Name}, Version = {appinfo.Version}");
            using (var tokenSource = new System.Threading.CancellationTokenSource())
            {
                using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appinfo)))
                {
                    return updateClient.GetLastCheck();
                }

            }
        }
        /// <summary>
        /// Like `GetLastCheckForUpdate`, runs synchronously and returns the client's list inside a
        /// completed task.
        /// </summary>
        public static async Task<List<string>> GetInstalledComponentList(string clientRequestID, ApplicationInfo appinfo)
        {
            _Logger.Info($"Started operation Operation Name = GetInstalledComponentList, Owner = {appinfo.Name}, Version = {appinfo.Version}");
            using (var tokenSource = new System.Threading.CancellationTokenSource())
            {
                using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appinfo)))
                {
                    return updateClient.GetInstalledComponentList();
                }

            }
        }

        /// <summary>
        /// Copies one library progress event into the call's shared args and raises them. The same
        /// args instance is reused for every event, so a subscriber that keeps the reference sees
        /// later values, while the nested info objects are new each time.
        /// </summary>
        private static void ProgressChangeDetails(string clientRequestID,
                                                        ApplicationInfo appinfo,
                                                        Obviria.Configuration.OperationProgressChangedEventArgs e,
                                                        OperationProgressChangedEventArgs operationProgressChangedEventArgs)
        {
            operationProgressChangedEventArgs.ClientRequestID = clientRequestID;
            operationProgressChangedEventArgs.DriverInstallationInfo = new DriverInstallationInfo
            {
                BytesDownloaded = e.BytesDownloaded,
                CurrentItem = e.CurrentItem,
                TotalBytesToDownload = e.TotalBytesToDownload,
                TotalItems = e.TotalItems,
                ProgressItemId = e.ProgressItemId,
                ProgressItemName = e.ProgressItemName,
                ProgressSequence = e.ProgressSequence,
            };
            operationProgressChangedEventArgs.OperationInfo = new OperationInfo
            {
                Owner = appinfo.Name,
                OperationCategory = e.OperationCategory,
                OperationId = e.OperationId,
                OperationName = e.OperationName
            };
            // Cancel flags are copied as reported; `ApplyUpdatesAsync` reads
            // `IsCancellationRequested` afterwards to mark its final result.
            operationProgressChangedEventArgs.IsCancellationRequested = e.CancelRequested;
            operationProgressChangedEventArgs.IsCancelled = e.Canceled;
            operationProgressChangedEventArgs.Stage = e.Stage;
            operationProgressChangedEventArgs.StageCompletion = e.StageCompletion;
            operationProgressChangedEventArgs.ProgressCompletion = e.Completion;
            // Raised synchronously on the thread that raised the monitor event, and while the
            // progress lock is held.
            lock (_ProgressEventLock) { _RaiseProgressChangedEventProxy?.Invoke(null, operationProgressChangedEventArgs); }
        }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <param name="clientRequestID">The client request identifier.</param>
        /// <param name="operationProgressChangedEventArgs">The event args to fill with the current progress.</param>
        /// <returns>The progress details as text.</returns>
        public static string GetProgress(string clientRequestID, OperationProgressChangedEventArgs operationProgressChangedEventArgs)
        {
            // Callers that have no request, such as `CheckServiceStateAsync`, pass an empty string
            // here.
            operationProgressChangedEventArgs.ClientRequestID = clientRequestID;
            // Matches the text after "Owner =" (spaces around '=' allowed) up to the next comma,
            // using letters, digits, whitespace and '*'. For example, "Owner = Tool A, Version =
            // 2" yields "Tool A " and then "Tool A" after `Trim`. With no match, `ToString` gives
            // an empty string.
            Regex regex = new Regex(@"(?<=Owner\s*=\s*)[a-zA-Z0-9\s*]{0,}(?=,)", RegexOptions.IgnoreCase);
            // An owner already set on the args wins, as in the prechecks, which set it to
            // `appInfo.Name`. The regex on `BusyStateInfo` runs only when the args have no owner.
            string ownerValue = operationProgressChangedEventArgs.OperationInfo?.Owner ?? regex.Match(_monitor.BusyStateInfo).ToString().Trim();

            // Takes a snapshot of the monitor's progress counters and replaces the args' item
            // info, so each call reflects the monitor at that moment.
            operationProgressChangedEventArgs.DriverInstallationInfo = new DriverInstallationInfo()
            {
                BytesDownloaded = _monitor.ProgressBytesDownlaoded,
                CurrentItem = _monitor.ProgressCurrentItem,
                TotalBytesToDownload = _monitor.ProgressTotalBytesToDownlaod,
                TotalItems = _monitor.ProgressTotalItems,
                ProgressItemId = _monitor.ProgressItemId,
                ProgressItemName = _monitor.ProgressItemName,
                ProgressSequence = _monitor.ProgressSequence,
            };
            // Replaces the whole `OperationInfo`. Only the owner carries over, through
            // `ownerValue`; the category, ID and name come from the monitor.
            operationProgressChangedEventArgs.OperationInfo = new OperationInfo
            {
                Owner = ownerValue,
                OperationCategory = _monitor.BusyCategory,
                OperationId = _monitor.OperationId,
                OperationName = _monitor.OperationName
            };

            operationProgressChangedEventArgs.IsCancellationRequested = _monitor.ProgressCancelRequested;
            operationProgressChangedEventArgs.IsCancelled = _monitor.ProgressCanceled;
            operationProgressChangedEventArgs.Stage = _monitor.ProgressStage;
            operationProgressChangedEventArgs.StageCompletion = _monitor.ProgressStageCompletion;
            operationProgressChangedEventArgs.ProgressCompletion = _monitor.ProgressCompletion;

            // The text always starts with the monitor's `BusyStateInfo`, followed by the category,
            // the stage and both completion values.
            StringBuilder progressDetails = new StringBuilder($@"{_monitor.BusyStateInfo}, " +
                 $@"OperationCategory = {operationProgressChangedEventArgs.OperationInfo.OperationCategory}, " +
                 $@"Stage = {operationProgressChangedEventArgs.Stage}, " +
                 $@"StageCompletion = {operationProgressChangedEventArgs.StageCompletion}, " +
                 $@"ProgressCompletion = {operationProgressChangedEventArgs.ProgressCompletion}");

            // The stage is compared with enum names as text. "Download" adds item details and then
            // byte counts, "Apply" adds only item details, and any other stage adds neither.
            if (operationProgressChangedEventArgs.Stage == Obviria.Update.ProgressStage.Download.ToString() ||
                operationProgressChangedEventArgs.Stage == Obviria.Update.ProgressStage.Apply.ToString())
            {
                progressDetails.Append($@", CurrentItem = {operationProgressChangedEventArgs.DriverInstallationInfo.CurrentItem}, " +
                    $@"TotalItems = {operationProgressChangedEventArgs.DriverInstallationInfo.TotalItems}, " +
                    $@"ItemId = {operationProgressChangedEventArgs.DriverInstallationInfo.ProgressItemId}, " +
                    $@"ItemName = {operationProgressChangedEventArgs.DriverInstallationInfo.ProgressItemName}");
            }
            if (operationProgressChangedEventArgs.Stage == Obviria.Update.ProgressStage.Download.ToString())
            {
                progressDetails.Append($@", BytesDownloaded = {operationProgressChangedEventArgs.DriverInstallationInfo.BytesDownloaded}, " +
                    $@"TotalBytesToDownload = {operationProgressChangedEventArgs.DriverInstallationInfo.TotalBytesToDownload}");
            }

            return progressDetails.ToString();
        }

        /// <summary>
        /// Checks the service state asynchronous.
        /// </summary>
        /// <returns></returns>
        public static async Task<CurrentProgressInfo> CheckServiceStateAsync()
        {
            // Filled by `GetProgress` only when the service is not available or a check throws;
            // otherwise `OperationProgressInfo` stays unset.
            OperationProgressChangedEventArgs operationProgressChangedEventArgs = new OperationProgressChangedEventArgs();

            // `IsSuccess` stays false unless every step in the try block completes.
            CurrentProgressInfo result = new CurrentProgressInfo
            {
                IsSuccess = false
            };
            try
            {
                // Read before the availability check, so the version is filled in even when that
                // check throws.
                result.serviceVersion = _monitor.ServiceVersion.ToString();
                Service.ServiceManager.CheckServiceAvailability();
                result.ServiceState = _monitor.CurrentServiceState;

                // Progress is attached only when the current state is not an available state; in
                // an available state the result carries the state and version alone.
                if (!ServiceStateMonitor.IsAvailableState(_monitor.CurrentServiceState))
                {
                    string operationProgress = GetProgress(string.Empty, operationProgressChangedEventArgs);
                    result.OperationProgressInfo = operationProgressChangedEventArgs;
                    _Logger.Info($"OperationProgressDetails -> {operationProgress}");
                }

                // Success here means the state could be read; it says nothing about whether the
                // service is available.
                result.IsSuccess = true;
                _Logger.Info($"Current Service State: {_monitor.CurrentServiceState}");
            }
            catch (Exception ex)
            {
                // The error code is the exception's type name, and the error is always marked as
                // not recoverable.
                ErrorInfo Error = new ErrorInfo
                {
                    Code = ex.GetType().ToString(),
                    IsRecoverable = false,
                    Message = ex.Message
                };
                // Progress is still collected after a failure, so the caller sees what the monitor
                // last reported.
                GetProgress(string.Empty, operationProgressChangedEventArgs);
                result.OperationProgressInfo = operationProgressChangedEventArgs;
                result.ErrorDetails = Error;
                _Logger.Error($"Operation Name = {nameof(CheckServiceStateAsync)},  Code = {ex.GetType()}, Message = {ex.Message}", ex);
            }
            return result;
        }

        /// <summary>
        /// Asks the update client to cancel. It does not touch the static
        /// `CancellationTokenSource`; that source is cancelled only by a state change to stopping
        /// or stopped.
        /// </summary>
        public static async Task CancelCurrentOperation(string clientRequestID, ApplicationInfo appinfo)
        {
            _Logger.Info($"Started operation Operation Name = CancelCurrentOperation, Owner = {appinfo.Name}, Version = {appinfo.Version}");
            using (var tokenSource = new System.Threading.CancellationTokenSource())
            {
                using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appinfo)))
                {
                    updateClient.CancelCurrentOperation();
                }
            }

        }

        /// <summary>
        /// Subscribed only while an async operation runs. A new state of stopping or stopped
        /// cancels the running call's token, and when no call is running the null-conditional makes
        /// this do nothing.
        /// </summary>
        private static void MonitorStateChangedEvent(object sender, ServiceStateChangedEventArgs e)
        {
            if (ServiceStateMonitor.IsStopping(e.NewState) || ServiceStateMonitor.IsStopped(e.NewState))
            {
                CancellationTokenSource?.Cancel();
            }
        }

        /// <summary>
        /// Notification text is "Type" or "Type;payload". Only the part before the first ';' is
        /// parsed into the enum. Each case then splits the text again and deserializes the second
        /// segment as JSON for its event.
        /// </summary>
        private static void SSMNotificationEventHandler(object sender, Obviria.Configuration.NotificationEventArgs e)
        {
            try
            {
                var notificationType = ServiceStateMonitor.SSMNotificationTypes.None;
                var parsedType = ServiceStateMonitor.SSMNotificationTypes.None;
                // `Enum.TryParse` without the ignore-case flag is case-sensitive and also accepts
                // numeric text; when parsing fails it writes the enum's zero value.
                if (!string.IsNullOrWhiteSpace(e.Content) && e.Content.Contains(";"))
                {
                    Enum.TryParse(e.Content.Split(';')[0], out parsedType);
                    notificationType = parsedType;
                }
                else if (!string.IsNullOrWhiteSpace(e.Content))
                {
                    Enum.TryParse(e.Content, out parsedType);
                    notificationType = parsedType;
                }

                switch (notificationType)
                {
                    // Carries no payload; subscribers only learn that the catalog changed.
                    case ServiceStateMonitor.SSMNotificationTypes.FirstCatalogDownload:
                        CatalogChangedEventProxy?.Invoke(null, EventArgs.Empty);
                        _Logger.Info("Catalog has been changed, raising CatalogChangedEventProxy event.");
                        break;
                    // The event is raised only when the first segment equals
                    // "SelfUpdateNotification", ignoring case. A text without ';' makes
                    // `splitContent[1]` throw `IndexOutOfRangeException`, which the outer catch
                    // logs.
                    case ServiceStateMonitor.SSMNotificationTypes.SelfUpdateStatus:
                        if (e?.Content != null)
                        {
                            string[] splitContent = e.Content.Split(';');
                            if (string.Equals("SelfUpdateNotification", splitContent[0], StringComparison.InvariantCultureIgnoreCase))
                            {
                                var selfUpdateNotificationInfo = Obviria.FrameworkCore.Serialization.Json.DeserializeJSON<SelfUpdateNotificationInfo>(splitContent[1]);
                                SelfUpdateNotificationEventProxy?.Invoke(null, selfUpdateNotificationInfo);
                                _Logger.Info("Self Update Notification Sent.");
                            }
                        }
                        break;
                    case ServiceStateMonitor.SSMNotificationTypes.TelemetryEvent:
                        if (e?.Content != null)
                        {
                            string[] splitContent = e.Content.Split(';');
                            // Here `FirstOrDefault` and `Skip` give empty strings instead of
                            // throwing when the ';' part is missing.
                            string eventType = splitContent?.FirstOrDefault() ?? "";
                            string eventContent = splitContent?.Skip(1).FirstOrDefault() ?? "";
                            if (string.Equals(ServiceStateMonitor.SSMNotificationTypes.TelemetryEvent.ToString(), eventType, StringComparison.InvariantCultureIgnoreCase))
                            {
                                var telemetryEvent = Obviria.FrameworkCore.Serialization.Json.DeserializeJSON<TelemetryEvent>(eventContent);
                                // Raised without taking `_TelemetryEventLock`. The log line uses
                                // `?.` so that a null deserialized event does not throw.
                                _TelemetryEventProxy?.Invoke(null, telemetryEvent);
                                _Logger.Info("BDB Plugin Proxy recieved DTP telemetry from BDB service with eventTag: " + telemetryEvent?.EventTag);
                            }
                        }
                        break;
                    case ServiceStateMonitor.SSMNotificationTypes.UserActivityStatus:
                        if (e?.Content != null)
                        {
                            string[] splitContent = e.Content.Split(';');
                            // The first segment must equal the `UserActivityStatus` enum name,
                            // ignoring case, before the payload is read as
                            // `UserActivityEventInfo`.
                            if (string.Equals(ServiceStateMonitor.SSMNotificationTypes.UserActivityStatus.ToString(), splitContent[0], StringComparison.InvariantCultureIgnoreCase))
                            {
                                var userActivityEventInfo = Obviria.FrameworkCore.Serialization.Json.DeserializeJSON<UserActivityEventInfo>(splitContent[1]);
                                UserActivityStatusEvent?.Invoke(null, userActivityEventInfo);
                                _Logger.Info("UserActivity update event sent.");
                            }
                        }
                        break;
                    case ServiceStateMonitor.SSMNotificationTypes.ProxyChanged:
                        if (e?.Content != null)
                        {
                            string[] splitContent = e.Content.Split(';');
                            // The first segment must equal the `ProxyChanged` name, ignoring case.
                            // The payload becomes the `ProxyInfoEventArgs` passed to subscribers.
                            if (string.Equals(ServiceStateMonitor.SSMNotificationTypes.ProxyChanged.ToString(), splitContent[0], StringComparison.InvariantCultureIgnoreCase))
                            {
                                var proxyInfoEventArgs = Obviria.FrameworkCore.Serialization.Json.DeserializeJSON<ProxyInfoEventArgs>(splitContent[1]);
                                ProxyChangedEvent?.Invoke(null, proxyInfoEventArgs);
                                _Logger.Info("Proxy changed event raised");
                            }
                        }
                        break;
                    // Also reached for `None` and for any parsed type without its own case; the
                    // notification is logged and dropped.
                    default:
                        _Logger.Info("Unknown notification category");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Parse, deserialization and subscriber errors are logged and swallowed here, so
                // they never propagate to the monitor that raised the notification.
                _Logger.Error($"Error inside SSMNotificationEventHandler: {ex} ");
            }
        }

        /// <summary>
        /// Copies three string lists from the library scan data into the model's `ExtendedResults`.
        /// It reads the static `ApplicableUpdatesExtendedScanData`, which in
        /// `GetApplicableUpdatesDataAsync` is the same object passed as the argument.
        /// </summary>
        private static void SetScanResultValues(Obviria.Update.ExtendedApplicableUpdatesData applicableUpdatesExtendedScanData)
        {
            List<string> diagnosticMessages = ApplicableUpdatesExtendedScanData.GetUpToDateTorritixUpdatePackageInfoList();
            // Each key is written only when its list has items; otherwise whatever the object cast
            // copied under that key stays unchanged.
            if (diagnosticMessages != null && diagnosticMessages.Count > 0)
            {
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults.Remove("SCAN_UPTO_DATE_DELLUPDATEPACKAGEINFO");
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults["SCAN_UPTO_DATE_DELLUPDATEPACKAGEINFO"] = diagnosticMessages;
            }


            // Adds the scan's diagnostic message list under `SCAN_ERROR_MESSAGES`.
            List<string> scanErrorMessageList = ApplicableUpdatesExtendedScanData.GetDiagnosticMessageList();
            if (scanErrorMessageList != null && scanErrorMessageList.Count > 0)
            {
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults.Remove("SCAN_ERROR_MESSAGES");
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults["SCAN_ERROR_MESSAGES"] = scanErrorMessageList;
            }

            // Adds the list of catalogs that failed under `SCAN_INVALID_CATALOG_LIST`.
            List<string> invalidCatalogUri = ApplicableUpdatesExtendedScanData.GetFailedCatalogList();
            if (invalidCatalogUri != null && invalidCatalogUri.Count > 0)
            {
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults.Remove("SCAN_INVALID_CATALOG_LIST");
                ApplicableUpdatesExtendedScanDataModel.ExtendedResults["SCAN_INVALID_CATALOG_LIST"] = invalidCatalogUri;
            }

        }
        #region Log parameters and ReturnCodes
        /// <summary>
        /// Builds one log line from the call's inputs. Proxy details are reduced to "Proxy = true",
        /// and the values of the three BIOS password keys are replaced with ******, with keys
        /// matched case-insensitively. Every other extended value is written with `ToString`.
        /// </summary>
        private static void LogParameters(string clientRequestID, List<TorritixUpdatePackageInfo> updateComponents = null, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null)
        {
            StringBuilder parameterReceived = new StringBuilder("Parameter received : clientRequestID = ");
            parameterReceived.Append(clientRequestID);
            parameterReceived.Append($", ");
            // A null proxy adds nothing, so the log does not mention the proxy at all.
            if (proxyCredentials != null)
            {
                parameterReceived.Append($" Proxy = true,");
            }

            parameterReceived.Append("catalogLocation = ");
            parameterReceived.Append(catalogLocation + ", ");

            if (extendedParameters != null)
            {
                parameterReceived.Append(", ExtendedParameters = {");
                foreach (KeyValuePair<string, object> item in extendedParameters)
                {
                    // Only these three key names are masked; any other key, whatever it holds, is
                    // logged in full.
                    if (item.Key.Equals("SYSTEM_BIOSPASSWORD_SECURESTRING", StringComparison.OrdinalIgnoreCase)
                        || item.Key.Equals("BIOS_PASSWORD_BLOB_SECURESTRING", StringComparison.OrdinalIgnoreCase)
                        || item.Key.Equals("BIOS_PASSWORD_ENCRYPTION_KEY", StringComparison.OrdinalIgnoreCase))
                    {
                        parameterReceived.Append("{" + item.Key + "," + "******" + "}");
                    }
                    else
                    {
                        parameterReceived.Append("{" + item.Key + "," + item.Value?.ToString() + "}");
                    }
                }
                parameterReceived.Append("},");
            }
            else
            {
                parameterReceived.Append($", ExtendedParameters = null,");
            }

            // Each package is written as {ReleaseId : Name}. For example, one package with release
            // "R1" and name "Pkg" gives "UpdateComponents = {{R1 : Pkg}}".
            if (updateComponents != null)
            {
                parameterReceived.Append("UpdateComponents = {");
                foreach (TorritixUpdatePackageInfo item in updateComponents)
                {
                    parameterReceived.Append("{" + item.ReleaseId + " : " + item.Name + "}");
                }
                parameterReceived.Append("}");
            }
            else
            {
                parameterReceived.Append($", UpdateComponents = null");
            }
            _Logger.Info(parameterReceived.ToString());
        }

        /// <summary>
        /// Logs nothing for a null result. Otherwise it writes one entry per package, for example
        /// "{R1: Pkg, ReturnCode: 0 }", where the doubled braces in the format string produce
        /// literal braces.
        /// </summary>
        private static void LogDownloadReturnCodes(UpdatesDownloadResult updatesDownloadResult = null)
        {
            if (updatesDownloadResult == null)
                return;

            StringBuilder downloadReturnCodes = new StringBuilder("{");
            foreach (var item in updatesDownloadResult.UpdateComponentDownloadResultList)
            {
                downloadReturnCodes.Append(string.Format("{{{0}: {1}, ReturnCode: {2} }}", item.UpdateComponent.ReleaseId, item.UpdateComponent.Name, item.Code));
            }
            downloadReturnCodes.Append("}");
            _Logger.Info(string.Format("Download Result: {0}", downloadReturnCodes));
        }

        /// <summary>
        /// Logs each package's return code followed by the not-applicable information stored by
        /// `SetApplyResultValues`, or "empty" when that key is missing.
        /// </summary>
        private static void LogApplyReturnCodes(ExtendedUpdatesApplyResult updatesApplyResult = null)
        {
            if (updatesApplyResult == null)
                return;

            object notApplicableInfo = null;
            // The `?.` makes this a nullable bool. It cannot be null here, because a null result
            // returned earlier.
            var IsNotNullValue = updatesApplyResult?._ExtendedResults.TryGetValue("NOTAPPLICABLE_SWBINFO", out notApplicableInfo);
            StringBuilder applyReturnCodes = new StringBuilder("{");
            foreach (var item in updatesApplyResult.UpdateComponentApplyResultList)
            {
                applyReturnCodes.Append(string.Format("{{{0}: {1}, ReturnCode: {2} }}", item.UpdateComponent.ReleaseId, item.UpdateComponent.Name, item.Code));
            }
            applyReturnCodes.Append("}");
            applyReturnCodes.Append(", InvalidUpdates Reason: {");
            // True only when the key exists. A stored null value then appends a single space.
            if (IsNotNullValue.Value)
                applyReturnCodes.Append(" " + notApplicableInfo?.ToString());
            else
                applyReturnCodes.Append("empty");
            applyReturnCodes.Append("}");
            _Logger.Info(string.Format("Apply Result: {0}", applyReturnCodes));
        }
        #endregion

        /// <summary>
        /// Changes ProxyInfo(Bradbury) to ProxyInfo(Obviria) and Encrypts password.
        /// </summary>
        /// <param name="proxyInfoFromClient">The proxy information from client.</param>
        /// <returns>The proxy information</returns>
        private static Obviria.Update.ProxyInfo CastAndEncryptProxyInfo(ProxyInfo proxyInfoFromClient)
        {
            // A null proxy maps to null. Otherwise a `Credential` object is always created, and
            // its fields stay null when the client sent no credential.
            if (proxyInfoFromClient != null)
            {
                // Only the password is protected. It is turned into a `SecureString` and passed
                // through `RemoteSafeguard.Protect`, while the domain and user name are copied as
                // plain text.
                return new Obviria.Update.ProxyInfo()
                {
                    Address = proxyInfoFromClient.Address,
                    Credential = new Obviria.Update.ProxyCredential()
                    {
                        Domain = proxyInfoFromClient.Credential?.Domain,
                        UserName = proxyInfoFromClient.Credential?.UserName,
                        EncryptedCredential = proxyInfoFromClient.Credential?.Credential == null ? null : Obviria.UserSettings.Configuration.Security.RemoteSafeguard.Protect(Obviria.FrameworkCore.SecureStringUtil.ConvertStringToSecureString(proxyInfoFromClient.Credential.Credential), false)
                    }
                };
            }
            return null;
        }


        /// <summary>
        /// Contains no await, so the registration runs synchronously and its result or exception is
        /// wrapped in the returned task. The unused `clientRequestID` parameter does not affect the
        /// call.
        /// </summary>
        public static async Task<bool> RegisterForSelfUpdate(string clientRequestID,
            Models.ApplicationInfo appinfo,SelfUpdateClient client)
        {
            _Logger.Info($"Started operation Operation Name = RegisterForSelfUpdate, Owner = {appinfo.Name}, Version = {appinfo.Version}");

            Obviria.Update.ApplicationInfo obviriaAppinfo = Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appinfo);
            // The model `SelfUpdateClient` is mapped to the library type the update client takes,
            // in the same way as the app info.
            Obviria.Update.SelfUpdateClient obviriaSelfUpdateClient = Extensions<SelfUpdateClient, Obviria.Update.SelfUpdateClient>.Cast(client);

            using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(obviriaAppinfo))
            {
                return updateClient.RegisterForSelfUpdate(obviriaSelfUpdateClient);
            }
        }

        /// <summary>
        /// Runs synchronously like `RegisterForSelfUpdate`, asking the client to remove the
        /// registration for `componentId`.
        /// </summary>
        public static async Task<bool> UnRegisterForSelfUpdate(string clientRequestID,
            Models.ApplicationInfo appinfo, string componentId)
        {
            _Logger.Info($"Started operation Operation Name = UnRegisterForSelfUpdate, Owner = {appinfo.Name}, Version = {appinfo.Version}");

            Obviria.Update.ApplicationInfo obviriaAppinfo = Extensions<ApplicationInfo, Obviria.Update.ApplicationInfo>.Cast(appinfo);

            using (Obviria.UpdateClient.UpdateClient updateClient = new Obviria.UpdateClient.UpdateClient(obviriaAppinfo))
            {
                return updateClient.UnRegisterForSelfUpdate(componentId);
            }
        }
        /// <summary>
        /// Gets the user activity information.
        /// </summary>
        /// <returns></returns>
        public static async Task<UserActivityInfo> GetUserActivityStatus()
        {
            _Logger.Info($"Started Operation Name = {nameof(GetUserActivityStatus)}");
            // Starts at `None`, which is returned if the library reports no activity type.
            UserActivityInfo userActivityInfo = new UserActivityInfo
            {
                ActivityType = ActivityType.None
            };
            // Gets the user activity status from Obviria
            Obviria.UserActivityMonitor.UserActivity userActivity = new Obviria.UserActivityMonitor.UserActivity();
            Obviria.Update.UserActivityType type = Obviria.Update.UserActivityType.None;
            // The call fills `type` through the ref argument and returns whether user activity is
            // in progress.
            userActivityInfo.IsUserActivityInProgress = userActivity.IsUserActivityInProgress(ref type);
            // A numeric cast between the library and model enums, so each activity type maps to
            // the model member with the same underlying value.
            userActivityInfo.ActivityType = (ActivityType)type;
            _Logger.Info($"IsUserActivityInProgress :{userActivityInfo.IsUserActivityInProgress} and User Activity type: {userActivityInfo.ActivityType} ");

            return userActivityInfo;
        }


        /// <summary>
        /// Raised from `SSMNotificationEventHandler` when a user-activity notification arrives, and
        /// also from `RaiseUserActivityStatusEvent`.
        /// </summary>
        public static event EventHandler<UserActivityEventInfo> UserActivityStatusEvent;
        /// <summary>
        /// Raises the user activity status event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="UserActivityEventInfo"/> instance containing the event data.</param>
        private static void RaiseUserActivityStatusEvent(object sender, UserActivityEventInfo eventArgs)
        {
            // Copies only the activity type and status into a new instance, so subscribers get an
            // object that is separate from the one passed in.
            UserActivityEventInfo userActivityEventInfo = new UserActivityEventInfo();
            userActivityEventInfo.ActivityType = eventArgs.ActivityType;
            userActivityEventInfo.ActivityStatus = eventArgs.ActivityStatus;
            UserActivityStatusEvent?.Invoke(null, userActivityEventInfo);
        }


        /// <summary>
        /// Copies the library's not-applicable text into `UpdatesApplyResultsModel` under
        /// `NOTAPPLICABLE_SWBINFO`. A null text leaves the model unchanged, and the model must
        /// already be assigned when this runs.
        /// </summary>
        private static void SetApplyResultValues(Obviria.Update.ExtendedUpdatesApplyResult applyUpdatesExtendedData)
        {
            string notApplicableInfo = applyUpdatesExtendedData.GetNotApplicableInfoList();
            if (notApplicableInfo != null)
            {
                // Removing the key and then writing it leaves exactly one entry holding the latest
                // text, which `LogApplyReturnCodes` later reads.
                UpdatesApplyResultsModel._ExtendedResults.Remove("NOTAPPLICABLE_SWBINFO");
                UpdatesApplyResultsModel._ExtendedResults["NOTAPPLICABLE_SWBINFO"] = notApplicableInfo;
            }
        }

        /// <summary>
        /// This event will get triggered whenever the proxy info is changed
        /// </summary>
        public static event EventHandler<ProxyInfoEventArgs> ProxyChangedEvent;
    }
}
