namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class RetryAttemptExceededException : Exception
{
    public RetryAttemptExceededException(string message) : base(message) { }

    public RetryAttemptExceededException(string message, Exception inner) : base(message, inner) { }
}
