namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    public enum RetryOptionEnumeration
    {
        NoRetry,
        ExponentialWaitandretry
    }
}
