/*
 * Signals a restriction-related failure while recording ad hoc collection datatypes, so callers
 * can catch it on its own or through handlers for the base recording exception.
 */
namespace Torritix.TechHub.Instrumentation.AdHocCollection
{
    using System;

    public class DatatypeAdHocRecordingRestrictionException : DatatypeAdHocRecordingException
    {
        private const string DefaultMessage = "An error occurred due to restrictions during the recording of ad hoc collection datatypes.";

        /// <summary>
        /// Supplies DefaultMessage instead of leaving the message to the base class's default.
        /// </summary>
        public DatatypeAdHocRecordingRestrictionException()
            : base(DefaultMessage)
        {
        }

        public DatatypeAdHocRecordingRestrictionException(string message)
            : base(message)
        {
        }

        public DatatypeAdHocRecordingRestrictionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
