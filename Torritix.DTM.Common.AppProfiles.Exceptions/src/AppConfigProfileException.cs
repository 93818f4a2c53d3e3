using System;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.DTM.Common.AppProfiles.Exceptions
{
    /// <summary>
    /// Custom exception class for App Config Profiles.
    /// </summary>
    /// <seealso cref="DtpException" />
    [Serializable]
    public class AppConfigProfileException : DtpException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileException"/> class.
        /// </summary>
        public AppConfigProfileException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AppConfigProfileException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileException"/> class.
        /// </summary>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileException(Exception inner) : base(inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
