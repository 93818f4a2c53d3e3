using System;
using System.IO;
using System.Security.Cryptography;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Computes and verifies the hash of a file with the hash algorithm <typeparamref name="T"/>
    /// </summary>
    /// <typeparam name="T"></typeparam>
#pragma warning disable CA1000 // Do not declare static members on generic types
    [Obsolete("Cryptographic factory methods accepting an algorithm name are obsolete in NET8")]
    internal static class HashProvider<T>
        where T : HashAlgorithm
    {
        /// <summary>
        /// The hash string of the file inside the given <paramref name="path"/>
        /// </summary>
        /// <param name="path">the path of a file</param>
        /// <returns>The hash string of the file</returns>
        private static string GetHashString(string path)
        {
            using var fileReader = new StreamReader(path);
            // The algorithm is looked up by the simple type name of T, so T must be a name the
            // runtime factory recognises, such as SHA256.
            using (var hashAlgorithm = HashAlgorithm.Create(typeof(T).Name)!)
            {
                var hashBytes = hashAlgorithm.ComputeHash(fileReader.BaseStream);
                // Hex digits come out in upper case with the separators removed, so 32 bytes give
                // a 64-character string.
                return BitConverter.ToString(hashBytes).Replace("-", "");
            }
        }

        /// <summary>
        /// Verify the hash of the file inside the given <paramref name="path"/>
        /// </summary>
        /// <param name="expected">expected hash string</param>
        /// <param name="path">the path of a file</param>
        /// <returns>false if verification is failed</returns>
        internal static bool Verify(string expected, string path)
        {
            // Case is ignored, so an expected hash written in lower-case hex still matches the
            // upper-case computed string.
            return string.Equals(expected, GetHashString(path), StringComparison.OrdinalIgnoreCase);
        }
    }
}
