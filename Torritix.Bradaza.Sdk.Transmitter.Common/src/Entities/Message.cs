namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// A message whose payload is serialized to JSON and sent with its metadata.
    /// </summary>
    public class Message : MessageBase
    {
        public object Payload { get; set; }

        public Message()
        {
        }

        /// <summary>
        /// The route and token of a file upload, for the blob intake request.
        /// </summary>
        public Message(FileUploadMessage fileUploadMessage)
        {
            SchemaId = fileUploadMessage.SchemaId;
            SchemaVersion = fileUploadMessage.SchemaVersion;
            Priority = fileUploadMessage.Priority;
            DataClassification = fileUploadMessage.DataClassification;
            Token = fileUploadMessage.Token;
            ProxySettings = fileUploadMessage.ProxySettings;
            RetryCount = fileUploadMessage.RetryCount;
            CustomPayloadMetadata = fileUploadMessage.CustomPayloadMetadata;
        }
    }
}
