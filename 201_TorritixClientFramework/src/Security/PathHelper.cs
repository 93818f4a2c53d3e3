namespace Torritix.Client.Framework.Security
{
    public static class PathHelper
    {
        /// <summary>
        /// Checks each existing part of the path, from its root down, for a link or junction that would
        /// redirect a read or write to another place.
        /// </summary>
        public static PathRedirectionReturn CheckPathRedirection(string path)
        {
            string full;
            try
            {
                full = Path.GetFullPath(path);
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                return PathRedirectionReturn.PathRedirectionInvalidPath;
            }

            try
            {
                for (var part = full; !string.IsNullOrEmpty(part); part = Path.GetDirectoryName(part))
                {
                    FileSystemInfo info = Directory.Exists(part) ? new DirectoryInfo(part) : new FileInfo(part);
                    if (info.Exists && (info.LinkTarget != null || info.Attributes.HasFlag(FileAttributes.ReparsePoint)))
                    {
                        return PathRedirectionReturn.PathRedirectionDetected;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                return PathRedirectionReturn.PathRedirectionAccessDenied;
            }

            return PathRedirectionReturn.PathRedirectionSuccess;
        }
    }
}
