/*
 * Declares an exception type derived from NullReferenceException, with the usual constructor set
 * and a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Sdk.ClientCoreExtensions
{
    [Serializable]
    public class NullCurrentAgentException : NullReferenceException
    {
        public NullCurrentAgentException() { }
        public NullCurrentAgentException(string message) : base(message) { }
        public NullCurrentAgentException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Copies the message from inner, so a null inner throws a NullReferenceException before
        /// the base constructor runs.
        /// </summary>
        public NullCurrentAgentException(Exception inner) : base(inner.Message, inner) { }
        [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
        protected NullCurrentAgentException(
        SerializationInfo info,
        StreamingContext context) : base(info, context) { }
    }
}
