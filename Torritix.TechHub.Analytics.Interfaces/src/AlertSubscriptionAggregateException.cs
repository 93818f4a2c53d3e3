using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Analytics.Common
{
    /// <summary>
    /// Raised when one or more of a set of alert subscriptions could not be removed; the others were.
    /// </summary>
    public class AlertSubscriptionAggregateException : AggregateException
    {
        /// <summary>
        /// Creates the exception from the failures of the subscriptions that could not be removed.
        /// </summary>
        public AlertSubscriptionAggregateException(string message, IEnumerable<AlertSubscriptionException> innerExceptions)
            : base(message, innerExceptions)
        {
        }
    }
}
