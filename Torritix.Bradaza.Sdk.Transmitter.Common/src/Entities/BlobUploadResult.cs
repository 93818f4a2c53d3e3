namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    public class BlobUploadResult
    {
        public bool UploadStatus { get; set; }
        public string FileKey { get; set; }
        public string FolderPath { get; set; }
        public double TimeTakenForUpload { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
