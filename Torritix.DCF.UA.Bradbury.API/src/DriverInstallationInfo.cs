namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// How far a download or install of the operation's packages has come.
    /// </summary>
    public class DriverInstallationInfo
    {
        public long BytesDownloaded { get; set; }

        public long TotalBytesToDownload { get; set; }

        public int CurrentItem { get; set; }

        public int TotalItems { get; set; }

        public string ProgressItemId { get; set; }

        public string ProgressItemName { get; set; }

        public int ProgressSequence { get; set; }
    }
}
