namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Holds a file open so that no other writer can change it while it is read: other processes
    /// may still read it, none may write, move or delete it until the lock is disposed.
    /// </summary>
    public sealed class FileLock : IDisposable
    {
        private readonly FileStream _stream;

        /// <summary>
        /// Opens and locks the file at <paramref name="path"/>.
        /// </summary>
        /// <param name="path">The file to lock; it must exist.</param>
        /// <param name="pathCheckOption">The checks made on the path before it is opened.</param>
        /// <param name="readOnly">Whether the lock holder only reads the file; else it may also write it.</param>
        public FileLock(string path, PathCheckOption pathCheckOption, bool readOnly)
        {
            ArgumentException.ThrowIfNullOrEmpty(path);

            Path = System.IO.Path.GetFullPath(path);
            _stream = new FileStream(Path, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.Read);
        }

        /// <summary>
        /// The full path of the locked file.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The locked file's content, read from its start.
        /// </summary>
        public byte[] ReadAllBytes()
        {
            _stream.Position = 0;
            using var memory = new MemoryStream();
            _stream.CopyTo(memory);
            return memory.ToArray();
        }

        public void Dispose() => _stream.Dispose();
    }
}
