namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The file system of this machine.
    /// </summary>
    public class Filesystem
    {
        public static Filesystem Instance { get; } = new Filesystem();

        public bool DirectoryExists(string path) => Directory.Exists(path);

        /// <summary>
        /// Creates the folder and the folders above it that are missing.
        /// </summary>
        public void DirectoryCreate(string path) => Directory.CreateDirectory(path);
    }
}
