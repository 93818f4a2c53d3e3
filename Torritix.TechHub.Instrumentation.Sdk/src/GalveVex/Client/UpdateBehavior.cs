namespace Torritix.TechHub.Client
{
    /// <summary>
    /// Represents the update behavior when replacing existing cache entries.
    /// </summary>
    public enum UpdateBehavior
    {
        /// <summary>
        /// Indicates to update the item ID to that of the newly emitted item if an existing entry with the same correlation ID already exists in the cache.
        /// </summary>
        UpdateItemId,

        /// <summary>
        /// Indicates to not modify the item ID of the existing cache entry
        /// </summary>
        UpdateNone
    }
}
