using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// One progress report of an operation, or its final response (with its result or its error).
    /// </summary>
    public class OperationProgressChangedEventArgs : EventArgs
    {
        public string ClientRequestID { get; set; }

        public OperationInfo OperationInfo { get; set; }

        public DriverInstallationInfo DriverInstallationInfo { get; set; }

        public bool IsCancellationRequested { get; set; }

        public bool IsCancelled { get; set; }

        public string Stage { get; set; }

        public int StageCompletion { get; set; }

        public int ProgressCompletion { get; set; }

        public bool IsFinalResponse { get; set; }

        public ErrorInfo ErrorInfo { get; set; }

        public ExtendedApplicableUpdatesData ExtendedApplicableUpdatesData { get; set; }

        public ExtendedUpdatesApplyResult ExtendedUpdatesApplyResult { get; set; }

        public UpdatesDownloadResult UpdatesDownloadResult { get; set; }
    }
}
