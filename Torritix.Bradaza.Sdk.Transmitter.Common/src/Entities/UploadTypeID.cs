namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// How a payload goes up: through the event intake, or as a blob through the blob intake.
    /// </summary>
    public enum UploadTypeID
    {
        SmallPayload = 1,
        LargePayload = 2
    }
}
