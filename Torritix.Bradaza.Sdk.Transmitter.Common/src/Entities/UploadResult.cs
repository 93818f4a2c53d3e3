using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using System;
using System.Text;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// This is the return object after an upload operation.
    /// </summary>
    public class UploadResult
    {
        /// <summary>
        /// Backing field for Exception; it holds only what the setter stored after passing the
        /// value through ExceptionAnalyzer.HideSensitiveData.
        /// </summary>
        private System.Exception _exception;

        /// <summary>
        /// Gets or sets the upload operation metadata details.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the EUID for the uploaded operation.
        /// </summary>
        public Guid EUID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether operation is success or failed.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets UploadType. Example like blob, payload
        /// </summary>
        public string UploadType { get; set; }

        /// <summary>
        /// Gets or sets actual exception, if any, during operation execution.
        /// </summary>
        public Exception Exception { get => _exception; set => _exception = ExceptionAnalyzer.HideSensitiveData(value); }

        /// <summary>
        /// Gets or sets TransmissionErrorType, if any, during operation execution.
        /// </summary>
        public TransmissionErrorType TransmissionErrorType { get; set; }

        /// <summary>
        /// Gets or sets recommended action based on transmission error type, if any, during operation execution.
        /// </summary>
        public TransmissionActionResult TransmissionAction { get; set; } = TransmissionActionResult.FailureRetryLater;

        /// <summary>
        /// Gets or sets a value indicating whether refresh is required for policies or not.
        /// </summary>
        public bool RefreshPolicy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the service asked for a configuration refresh.
        /// </summary>
        public bool ForceConfigRefresh { get; set; }

        /// <summary>
        /// Gets or sets how long a successful upload took, in milliseconds.
        /// </summary>
        public long ApiResponseTime { get; set; }

        /// <summary>
        /// Gets or sets the minutes to wait before a retry, when one is needed.
        /// </summary>
        public int RetryDurationInMinutes { get; set; }
    }
}
