using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

/// <summary>
/// A daily limit is reached: with hours to wait the payload is retried later, without it fails.
/// </summary>
public class UploadLimitExceededException : Exception
{
    public UploadLimitExceededException(string message, int retryHours) : base(message)
    {
        RetryHours = retryHours;
    }

    public int RetryHours { get; }

    public TransmissionActionResult TransmissionActionResult => RetryHours > 0 ? TransmissionActionResult.RetryNeeded : TransmissionActionResult.Failed;
}
