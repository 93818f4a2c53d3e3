using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    /// <summary>
    /// Checks the Authenticode signatures of files.
    /// </summary>
    internal static class VerificationProvider
    {
        /// <summary>
        /// True when WinVerifyTrust verifies the file's signatures and at least one signer carries
        /// a certificate. A file that is unsigned or whose signature does not verify gives false; a
        /// missing file throws.
        /// </summary>
        /// <param name="fileFullPath">path of the signed file</param>
        public static bool IsSigned(string fileFullPath)
        {
            try
            {
                return new Authenticode(fileFullPath).GetSigningInfo().Count > 0;
            }
            catch (ExternalException)
            {
                // Authenticode reports a failed verification as an ExternalException carrying the
                // WinVerifyTrust status.
                return false;
            }
        }
    }
}
