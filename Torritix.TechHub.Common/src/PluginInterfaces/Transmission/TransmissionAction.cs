namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

/// <summary>
/// The outcomes a transmitter hands back for one transmission.
/// </summary>
public abstract class TransmissionAction : ITransmissionResultAction
{
    protected TransmissionAction(TransmissionResult result, string message)
    {
        Result = result;
        Message = message;
    }

    public TransmissionResult Result { get; }

    public string Message { get; }

    public sealed class Success : TransmissionAction
    {
        public Success(string message) : base(TransmissionResult.Success, message) { }
    }

    /// <summary>
    /// The data is dropped.
    /// </summary>
    public sealed class Ignore : TransmissionAction
    {
        public Ignore(string message) : base(TransmissionResult.FailureIgnore, message) { }
    }

    public sealed class RetryImmediately : TransmissionAction
    {
        public RetryImmediately(string message) : base(TransmissionResult.FailureRetryImmediately, message) { }

        /// <summary>
        /// Whether the proxy settings are read again before the retry.
        /// </summary>
        public bool RefreshProxy { get; init; }
    }

    public sealed class RetryLater : TransmissionAction
    {
        public RetryLater(string message) : base(TransmissionResult.FailureRetryLater, message) { }

        public bool RefreshProxy { get; init; }

        /// <summary>
        /// The least time to wait before the retry; none when zero.
        /// </summary>
        public TimeSpan MinimumWaitTime { get; init; }
    }
}
