using System.IO;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public static class SecureFileHelper
    {
        /// <summary>
        /// Creates the folder under the given path, if it isn't there.
        /// </summary>
        public static void CreateSecureDirectory(string folderPath, string folderName)
        {
            Directory.CreateDirectory(Path.Combine(folderPath ?? string.Empty, folderName));
        }
    }
}
