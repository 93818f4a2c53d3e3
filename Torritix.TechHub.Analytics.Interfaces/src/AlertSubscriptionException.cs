using System;

namespace Torritix.TechHub.Analytics.Common
{
    /// <summary>
    /// An alert subscription that could not be removed, with the reason.
    /// </summary>
    public class AlertSubscriptionException : Exception
    {
        /// <summary>
        /// Creates the exception for the subscription.
        /// </summary>
        public AlertSubscriptionException(string message, AlertSubscription alertSubscription, Exception innerException)
            : base(message, innerException)
        {
            AlertSubscription = alertSubscription;
        }

        /// <summary>
        /// The subscription that failed.
        /// </summary>
        public AlertSubscription AlertSubscription { get; }
    }
}
