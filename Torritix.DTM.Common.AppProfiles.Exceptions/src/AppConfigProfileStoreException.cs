using System;

namespace Torritix.DTM.Common.AppProfiles.Exceptions
{
    /// <summary>
    /// Custom exception class for app config profile store problems.
    /// </summary>
    /// <seealso cref="AppConfigProfileException" />
    [Serializable]
    public class AppConfigProfileStoreException : AppConfigProfileException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileStoreException"/> class.
        /// </summary>
        public AppConfigProfileStoreException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileStoreException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AppConfigProfileStoreException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileStoreException"/> class.
        /// </summary>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileStoreException(Exception inner) : base(inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileStoreException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileStoreException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
