namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// What the blob intake takes from one application: file types and sizes.
    /// </summary>
    public class BlobIntakePayloadPolicy
    {
        public long MaxFileSizeInBytes { get; set; }
        public int MaxFileCountPerBatch { get; set; }
        public string SupportedFileTypes { get; set; }
    }
}
