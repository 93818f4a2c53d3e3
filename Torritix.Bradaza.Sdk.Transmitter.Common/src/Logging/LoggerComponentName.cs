namespace Torritix.Bradaza.Sdk.Transmitter.Common.Logging
{
    /// <summary>
    /// The component a log line comes from; it is written as the line's source context.
    /// </summary>
    public enum LoggerComponentName
    {
        TXSDK,
        Sdk,
        TransmissionConfig,
        DataTransmission,
        Plugin
    }
}
