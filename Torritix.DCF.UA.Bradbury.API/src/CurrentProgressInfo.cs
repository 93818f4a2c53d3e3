using Torritix.Obviria.Configuration;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The update service's state, and the progress of what it is doing when it is not available.
    /// </summary>
    public class CurrentProgressInfo
    {
        public bool IsSuccess { get; set; }

        public string serviceVersion { get; set; }

        public ServiceState ServiceState { get; set; }

        public OperationProgressChangedEventArgs OperationProgressInfo { get; set; }

        public ErrorInfo ErrorDetails { get; set; }
    }
}
