using Torritix.Client.Framework.Common;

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

        /// <summary>
        /// As <see cref="CheckPathRedirection(string)"/>; with <see cref="RedirectionCheckOption.RemovablesAndRemoteRedirection"/>
        /// a path on a removable or network drive counts as redirected too. What is found is logged.
        /// </summary>
        public static PathRedirectionReturn CheckPathRedirection(string path, ILog log, RedirectionCheckOption option)
        {
            var result = CheckPathRedirection(path);
            if (result == PathRedirectionReturn.PathRedirectionSuccess && option == RedirectionCheckOption.RemovablesAndRemoteRedirection)
            {
                var driveType = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).DriveType;
                if (driveType == DriveType.Removable || driveType == DriveType.Network)
                {
                    result = PathRedirectionReturn.PathRedirectionDetected;
                }
            }

            if (result != PathRedirectionReturn.PathRedirectionSuccess)
            {
                log?.Warning($"The path {path} is refused: {result}");
            }

            return result;
        }

        /// <summary>
        /// Checks that a file path is given, well formed and absolute.
        /// </summary>
        public static PathCheckErrorCodes ValidateFilePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return PathCheckErrorCodes.EmptyPath;
            }

            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return PathCheckErrorCodes.InvalidPath;
            }

            return Path.IsPathFullyQualified(path) ? PathCheckErrorCodes.NoError : PathCheckErrorCodes.RelativePathNotAllowed;
        }
    }
}
