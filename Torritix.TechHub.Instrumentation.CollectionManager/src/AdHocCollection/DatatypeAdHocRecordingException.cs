namespace Torritix.TechHub.Instrumentation.AdHocCollection
{
    using Torritix.TechHub.Sdk.Exceptions;
    using System;

    /// <summary>
    /// Exception class to be generated when ad hoc collection datatypes cannot be recorded correctly.
    /// </summary>
    public class DatatypeAdHocRecordingException : DtpException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatatypeAdHocRecordingException"/> class.
        /// </summary>
        public DatatypeAdHocRecordingException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatatypeAdHocRecordingException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DatatypeAdHocRecordingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatatypeAdHocRecordingException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public DatatypeAdHocRecordingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
