namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    public enum SDKLogLevel
    {
        None,
        All,
        Info,
        Error,
        Debug
    }
}
