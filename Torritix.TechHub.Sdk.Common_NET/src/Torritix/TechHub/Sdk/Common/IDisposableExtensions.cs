using System;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Defines extension methods for <see cref="IDisposable"/>.
    /// </summary>
    public static class IDisposableExtensions
    {
        /// <summary>
        /// Safely disposes <paramref name="disposable"/>, capturing any exceptions.
        /// </summary>
        /// <param name="disposable">The object to be disposed.</param>
        /// <returns>An exception thrown while disposing if any, or <see langword="null"/> if successful.</returns>
        public static Exception? DisposeNoThrow(this IDisposable disposable)
        {
            try
            {
                // A null receiver is allowed and counts as success, returning null.
                disposable?.Dispose();
                return default;
            }
            catch (Exception ex)
            {
                // Any exception from Dispose is handed back to the caller instead of being thrown.
                return ex;
            }
        }
    }
}
