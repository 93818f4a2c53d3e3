using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Concurrency;

/// <summary>
/// Thrown when an <see cref="AsyncSpinLock"/> cannot be acquired within the time allowed.
/// </summary>
public class AsyncSpinLockTimeoutException : DtpException
{
    public AsyncSpinLockTimeoutException(string message) : base(message)
    {
    }
}
