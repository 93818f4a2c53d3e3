namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// When a database is copied to its backup: never, on the default timer after updates, or on a
    /// timer of the given interval.
    /// </summary>
    public enum BackupType
    {
        None,
        Update,
        Interval,
    }
}
