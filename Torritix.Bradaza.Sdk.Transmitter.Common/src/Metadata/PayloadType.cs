namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    public enum PayloadType
    {
        Message,
        BatchMessage,
        HeartBeat,
        OTP,
        FileUpload,
        Telemetry,
        Batch,
        File
    }
}
