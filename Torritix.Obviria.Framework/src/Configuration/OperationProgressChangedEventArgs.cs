using System;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// How far the update service's running operation has come, as its state monitor reports it.
    /// </summary>
    public class OperationProgressChangedEventArgs : EventArgs
    {
        public string OperationId { get; set; }

        public string OperationName { get; set; }

        public string OperationCategory { get; set; }

        /// <summary>
        /// The stage's name (a ProgressStage).
        /// </summary>
        public string Stage { get; set; }

        public int StageCompletion { get; set; }

        public int Completion { get; set; }

        public int CurrentItem { get; set; }

        public int TotalItems { get; set; }

        public string ProgressItemId { get; set; }

        public string ProgressItemName { get; set; }

        public int ProgressSequence { get; set; }

        public long BytesDownloaded { get; set; }

        public long TotalBytesToDownload { get; set; }

        public bool CancelRequested { get; set; }

        public bool Canceled { get; set; }
    }
}
