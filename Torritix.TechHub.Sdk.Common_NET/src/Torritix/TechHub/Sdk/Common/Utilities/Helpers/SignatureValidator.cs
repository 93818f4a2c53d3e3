using System;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{

    /// <summary>
    /// Utilities for validation
    /// </summary>
    public static class SignatureValidator
    {
  
        /// <summary>
        /// Any signature validator
        /// </summary>
        /// <param name="fileFullPath">path of the signed file</param>
        public static void ValidateAnySignature(string fileFullPath)
        {
            // Signals failure only by throwing; returning normally means IsSigned reported the
            // file as signed.
            if (!VerificationProvider.IsSigned(fileFullPath))
                throw new Exception($"Invalid signature in {fileFullPath}");
        }
    }
}
