using System;

namespace Torritix.DTM.Common.AppProfiles.Exceptions
{
    /// <summary>
    /// Custom Exception for validation errors with app config profiles.
    /// </summary>
    /// <seealso cref="AppConfigProfileException" />
    [Serializable]
    public class AppConfigProfileValidationException : AppConfigProfileException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileValidationException"/> class.
        /// </summary>
        public AppConfigProfileValidationException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AppConfigProfileValidationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileValidationException"/> class.
        /// </summary>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileValidationException(Exception inner) : base(inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppConfigProfileValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public AppConfigProfileValidationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
