namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    public class EventHubUploadResult
    {
        public bool UploadStatus { get; set; }

        public string TimeTakenToSendEvent { get; set; }
    }
}
