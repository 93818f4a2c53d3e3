/*
 * Reads the product version of the executable at the given path and, for a four-part version whose
 * revision differs from the file's private part, rebuilds it with that private part. Problems come
 * back as a message in the second tuple slot instead of being thrown.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This static class abstracts information from FileVersionInfo.
    /// </summary>
    [SuppressMessage(
        "Style",
        "IDE1006:Naming Styles",
        Justification = "As designed, to have this `FileVersionInfoHelper`.")]
    public static class FileVersionInfoHelper
    {
        /// <summary>
        /// Minimum number of version parts needed to rebuild the product version.
        /// </summary>
        private const int ProductVersionPart = 3;

        /// <summary>
        /// Retrieves the product version (from exe file).
        /// </summary>
        /// <param name="exePath">Path to executable.</param>
        /// <returns>(product version, exception message).</returns>
        public static (string? productVersion, string? exception) GetProductVersion(string exePath)
        {
            string? exception = null;

            string? productVersion;

            if (!File.Exists(exePath))
            {
                return (null, $"{exePath} did not exist, not able to retrieve version information.");
            }

            var versionInfo = FileVersionInfo.GetVersionInfo(exePath);

            productVersion = versionInfo.ProductVersion;

            // Text that does not parse as a Version, such as null or "1.2-beta", is returned as is
            // with no error message.
            if (!Version.TryParse(productVersion, out var version))
            {
                return (productVersion, null);
            }

            try
            {
                // Revision is -1 when the text had only two or three parts, so there is no fourth
                // part to replace.
                if (version.Revision == -1)
                {
                    return (productVersion, null);
                }
                else
                {
                    if (version.Revision != versionInfo.ProductPrivatePart)
                    {
                        var versionParts = productVersion.Split('.');
                        if (versionParts.Count() >= ProductVersionPart)
                        {
                            productVersion = $"{versionParts[0]}.{versionParts[1]}.{versionParts[2]}.{versionInfo.ProductPrivatePart}";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message slot is filled, and productVersion keeps the value it had before the
                // failure.
                exception = $"{ex}, failed to retrieve version information of '{exePath}'";
            }

            return (productVersion, exception);
        }
    }
}
