using Torritix.TechHub.Configuration;
using System.Threading;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    public class RequestDurationValidationHelper
    {
        // Maximum time allowed in a future from any SRP operation. 
        public static readonly TimeSpan Maximum = TimeSpan.FromDays(30);

        /// <summary>
        /// Throw InvalidDurationException if the duration is not positive, not too long
        /// or eguals to Timeout.InfiniteTimeSpan. 
        /// </summary>
        /// <param name="duration">The duration to be validated.</param>
        public static void Validate(TimeSpan duration)
        {
            // Timeout.InfiniteTimeSpan is negative, so the first test already rejects it; the
            // explicit check keeps that case visible. Zero is rejected, and exactly Maximum is
            // accepted.
            if (duration <= TimeSpan.Zero ||
                duration == Timeout.InfiniteTimeSpan ||
                duration > Maximum)
            {
                throw new InvalidDurationException($"Request duration should be strictly positive and not longer than the allowed maximum of {Maximum}");
            }
        }
    }
}
