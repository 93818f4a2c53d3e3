namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// The checks that a <see cref="FileLock"/> makes on the path of the file it locks.
    /// </summary>
    public enum PathCheckOption
    {
        /// <summary>
        /// The path is taken as it is given.
        /// </summary>
        NoPathCheck = 0,
    }
}
