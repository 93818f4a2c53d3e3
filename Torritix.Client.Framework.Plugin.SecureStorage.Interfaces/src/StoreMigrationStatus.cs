namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The outcome of one store in a batch migration: migrated, skipped because the target store
    /// already exists, or skipped because the source store was not found.
    /// </summary>
    public enum StoreMigrationStatus
    {
        Success,
        TargetStoreAlreadyExists,
        SourceStoreNotFound,
    }
}
