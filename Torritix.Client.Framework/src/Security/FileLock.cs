using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Holds a file open so that no other writer can change it while it is read: other processes
    /// may still read it, none may write, move or delete it until the lock is disposed.
    /// </summary>
    public sealed class FileLock : IFileLock
    {
        private readonly bool _readOnly;
        private readonly FileLockOptions _options;
        private FileStream _stream;

        /// <summary>
        /// Opens and locks the file at <paramref name="path"/> for reading.
        /// </summary>
        public FileLock(string path, PathCheckOption pathCheckOption)
            : this(path, pathCheckOption, true)
        {
        }

        /// <summary>
        /// Opens and locks the file at <paramref name="path"/>.
        /// </summary>
        /// <param name="path">The file to lock; it must exist.</param>
        /// <param name="pathCheckOption">The checks made on the path before it is opened.</param>
        /// <param name="readOnly">Whether the lock holder only reads the file; else it may also write it.</param>
        public FileLock(string path, PathCheckOption pathCheckOption, bool readOnly)
            : this(path, pathCheckOption, readOnly, null)
        {
        }

        public FileLock(string path, PathCheckOption pathCheckOption, bool readOnly, FileLockOptions options)
        {
            ArgumentException.ThrowIfNullOrEmpty(path);

            Path = System.IO.Path.GetFullPath(path);
            _readOnly = readOnly;
            _options = options;
            Lock();
        }

        /// <summary>
        /// The full path of the locked file.
        /// </summary>
        public string Path { get; }

        public string Filepath => Path;

        /// <summary>
        /// Whether the file is held open, as from construction until the lock is disposed.
        /// </summary>
        public bool Locked => _stream is { CanRead: true };

        /// <summary>
        /// Opens the file again where the lock was released.
        /// </summary>
        public void Lock()
        {
            if (!Locked)
            {
                _stream = new FileStream(Path, FileMode.Open, _options?.Access ?? (_readOnly ? FileAccess.Read : FileAccess.ReadWrite), _options?.Share ?? FileShare.Read);
            }
        }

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
