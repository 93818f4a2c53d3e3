using System.Security.Cryptography;
using System.Text;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Name-based GUIDs (RFC 4122, version 5): the same namespace and name always give the same GUID.
    /// </summary>
    public static class DeterministicGuid
    {
        /// <summary>
        /// The SHA-1 hash of the namespace GUID (in network byte order) followed by the UTF-8 name,
        /// with the version and variant bits set.
        /// </summary>
        public static Guid Create(Guid namespaceId, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            byte[] namespaceBytes = namespaceId.ToByteArray();
            SwapByteOrder(namespaceBytes);

            byte[] nameBytes = Encoding.UTF8.GetBytes(name);
            byte[] input = new byte[namespaceBytes.Length + nameBytes.Length];
            Buffer.BlockCopy(namespaceBytes, 0, input, 0, namespaceBytes.Length);
            Buffer.BlockCopy(nameBytes, 0, input, namespaceBytes.Length, nameBytes.Length);

            byte[] hash = SHA1.HashData(input);
            byte[] guidBytes = new byte[16];
            Array.Copy(hash, guidBytes, 16);

            // Version 5 in the high nibble of time_hi_and_version, variant 10x in clock_seq_hi.
            guidBytes[6] = (byte)((guidBytes[6] & 0x0F) | 0x50);
            guidBytes[8] = (byte)((guidBytes[8] & 0x3F) | 0x80);

            SwapByteOrder(guidBytes);
            return new Guid(guidBytes);
        }

        /// <summary>
        /// Converts between the GUID's little-endian fields and the RFC's network byte order.
        /// </summary>
        private static void SwapByteOrder(byte[] guid)
        {
            Array.Reverse(guid, 0, 4);
            Array.Reverse(guid, 4, 2);
            Array.Reverse(guid, 6, 2);
        }
    }
}
