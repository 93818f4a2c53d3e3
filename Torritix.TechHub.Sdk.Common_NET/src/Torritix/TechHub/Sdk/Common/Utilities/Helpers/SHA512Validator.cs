using System;
using System.Linq;
using System.Security.Cryptography;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{

    /// <summary>
    /// Utilities for validation
    /// </summary>
    public static class SHA512Validator
    {

        /// <summary>
        /// A SHA512 validator
        /// </summary>
        /// <param name="targetHash">The SHA512 hash to validate</param>
        /// <param name="rawBytes">The raw bytes to hash</param>
        public static void Validate(byte[] targetHash, byte[] rawBytes)
        {
            using var hasher = SHA512.Create();
            byte[] result = hasher.ComputeHash(rawBytes);

            // Throws when the lengths differ, so a truncated targetHash never matches; a null
            // targetHash makes SequenceEqual throw ArgumentNullException.
            if (!(result.SequenceEqual(targetHash)))
            {
                throw new CryptographicException("Hash did not match");
            }
        }
    }
}
