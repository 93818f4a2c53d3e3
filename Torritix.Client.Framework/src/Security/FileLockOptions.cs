namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// The access and sharing with which a <see cref="FileLock"/> holds its file open.
    /// </summary>
    public sealed record FileLockOptions(FileAccess Access, FileShare Share);
}
