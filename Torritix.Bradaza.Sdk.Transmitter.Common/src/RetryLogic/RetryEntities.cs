namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    /// <summary>
    /// How often a request is tried again and how long the first wait is; each later wait doubles.
    /// </summary>
    public class RetryEntities
    {
        public int MaxRetryCount { get; set; } = 3;

        public int InitialDelayInMilliseconds { get; set; } = 1000;

        public static RetryEntities GetInstance() => new RetryEntities();
    }
}
