namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// One store of a batch migration: its name and ID, the contexts of the plaintext source and the
    /// encrypted target, and the outcome the migration writes back.
    /// </summary>
    public interface IStoreMigrationInfo
    {
        string StoreName { get; }

        /// <summary>
        /// The product code, AADC user ID, etc.; only a GUID value names the store's product.
        /// </summary>
        string StoreId { get; }

        SecurityContext SourceSecurityContext { get; }

        /// <summary>
        /// Null migrates the store under the source's context.
        /// </summary>
        SecurityContext TargetSecurityContext { get; }

        StoreMigrationStatus StoreMigrationStatus { get; set; }
    }
}
