using System;

namespace Torritix.DTM.Common.AppProfiles.Exceptions
{
    /// <summary>
    /// Custom Exception for serialization errors in app config profiles.
    /// </summary>
    /// <seealso cref="AppConfigProfileException" />
    [Serializable]
    public class AppConfigProfileSerializerException : AppConfigProfileException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileSerializerException"/> class.
        /// </summary>
        public AppConfigProfileSerializerException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileSerializerException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AppConfigProfileSerializerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileSerializerException"/> class.
        /// </summary>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileSerializerException(Exception inner) : base(inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileSerializerException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileSerializerException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
