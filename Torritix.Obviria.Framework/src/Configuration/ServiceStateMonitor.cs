using System;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// The update service's state monitor: a notification sent through it reaches every handler of
    /// its NotificationEvent.
    /// </summary>
    public class ServiceStateMonitor
    {
        /// <summary>
        /// The kinds of notification; a notification's content starts with the kind's name, then a
        /// semicolon and its payload.
        /// </summary>
        public enum SSMNotificationTypes
        {
            ProxyChanged,
            DTP_TELEMETRY_EVENT,
            None,
            FirstCatalogDownload,
            SelfUpdateStatus,
            TelemetryEvent,
            UserActivityStatus,
        }

        public event EventHandler<NotificationEventArgs> NotificationEvent;

        public event EventHandler<ServiceStateChangedEventArgs> StateChangedEvent;

        public event EventHandler<OperationProgressChangedEventArgs> ProgressChangedEvent;

        public ServiceState CurrentServiceState { get; private set; }

        public Version ServiceVersion { get; } = typeof(ServiceStateMonitor).Assembly.GetName().Version;

        /// <summary>
        /// While busy: "CurrentServiceState = …, Owner = …, " of the running operation; else empty.
        /// </summary>
        public string BusyStateInfo { get; private set; } = string.Empty;

        public bool IsBusy => IsBusyState(CurrentServiceState);

        public bool IsBlocked => IsBlockedState(CurrentServiceState);

        public bool IsAvailable => IsAvailableState(CurrentServiceState);

        public string BusyCategory => _Progress?.OperationCategory;

        public string OperationId => _Progress?.OperationId;

        public string OperationName => _Progress?.OperationName;

        public string ProgressStage => _Progress?.Stage;

        public int ProgressStageCompletion => _Progress?.StageCompletion ?? 0;

        public int ProgressCompletion => _Progress?.Completion ?? 0;

        public int ProgressCurrentItem => _Progress?.CurrentItem ?? 0;

        public int ProgressTotalItems => _Progress?.TotalItems ?? 0;

        public string ProgressItemId => _Progress?.ProgressItemId;

        public string ProgressItemName => _Progress?.ProgressItemName;

        public int ProgressSequence => _Progress?.ProgressSequence ?? 0;

        public long ProgressBytesDownlaoded => _Progress?.BytesDownloaded ?? 0;

        public long ProgressTotalBytesToDownlaod => _Progress?.TotalBytesToDownload ?? 0;

        public bool ProgressCancelRequested => _Progress?.CancelRequested ?? false;

        public bool ProgressCanceled => _Progress?.Canceled ?? false;

        private OperationProgressChangedEventArgs _Progress;

        public static bool IsAvailableState(ServiceState state) => state == ServiceState.Idle;

        public static bool IsBusyState(ServiceState state) => state == ServiceState.Scanning || state == ServiceState.Downloading || state == ServiceState.Applying;

        public static bool IsBlockedState(ServiceState state) =>
            state == ServiceState.OOBE || state == ServiceState.Starting || state == ServiceState.Stopping || state == ServiceState.ShuttingDown;

        public static bool IsRebootNeeded(ServiceState state) => state == ServiceState.RebootPending;

        public static bool IsSelfUpdate(ServiceState state) => state == ServiceState.SelfUpdate;

        public static bool IsChainedUpdate(ServiceState state) => state == ServiceState.ChainedUpdate;

        public static bool IsStopping(ServiceState state) => state == ServiceState.Stopping || state == ServiceState.ShuttingDown;

        public static bool IsStopped(ServiceState state) => state == ServiceState.Stopped;

        /// <summary>
        /// The service starts an operation for its owner: its state, and who it runs for.
        /// </summary>
        public void SetState(ServiceState state, string owner)
        {
            BusyStateInfo = IsBusyState(state) ? $"CurrentServiceState = {state}, Owner = {owner}, " : string.Empty;
            if (!IsBusyState(state))
            {
                _Progress = null;
            }

            SetState(state);
        }

        /// <summary>
        /// The service tells how far its running operation has come; each client monitor hears of it.
        /// </summary>
        public void ReportProgress(OperationProgressChangedEventArgs progress)
        {
            _Progress = progress;
            ProgressChangedEvent?.Invoke(this, progress);
        }

        /// <summary>
        /// The service tells its new state; each client monitor hears of the change.
        /// </summary>
        public void SetState(ServiceState state)
        {
            if (CurrentServiceState != state)
            {
                CurrentServiceState = state;
                StateChangedEvent?.Invoke(this, new ServiceStateChangedEventArgs(state));
            }
        }

        public void SendNotification(string message)
        {
            NotificationEvent?.Invoke(this, new NotificationEventArgs(message));
        }
    }
}
