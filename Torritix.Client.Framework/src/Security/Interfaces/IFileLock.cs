namespace Torritix.Client.Framework.Security.Interfaces
{
    /// <summary>
    /// A file held open so that no other writer changes it while it is checked and used.
    /// </summary>
    public interface IFileLock : IDisposable
    {
        string Filepath { get; }

        bool Locked { get; }

        void Lock();
    }
}
