using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions
{
    /// <summary>
    /// Exception sub-class to be thrown when data retrieval method returns no result
    /// </summary>
    public class RetrievalMethodNullResultException : Exception
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public RetrievalMethodNullResultException() { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">message description</param>
        public RetrievalMethodNullResultException(string message) : base(message) { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">message description</param>
        /// <param name="inner">inner exception</param>
        public RetrievalMethodNullResultException(string message, Exception inner) : base(message, inner) { }
    }
}
