namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    /// <summary>
    /// What the caller should do with a payload after an upload. The SDK sets RetryNeeded and
    /// AuthTokenRefresh; its callers read the same values as RetryLater and Reregister.
    /// </summary>
    public enum TransmissionActionResult
    {
        FailureRetryLater,
        Success,
        Failed,
        RetryNeeded,
        RetryLater = RetryNeeded,
        AuthTokenRefresh,
        Reregister = AuthTokenRefresh,
        StopTransmissionAndReRegister = AuthTokenRefresh,
        Batched
    }
}
