using Torritix.Client.Framework.Helper;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The protection a store asks for: context, cipher, hardware and optional key entropy.
    /// </summary>
    public interface ISecurityContext
    {
        SecurityContextType ContextType { get; }

        EncryptionType EncryptionType { get; }

        HardwareSecurityType HardwareSecurityType { get; }

        /// <summary>
        /// A new decrypted copy of the entropy that the caller disposes, or null when none was given.
        /// </summary>
        PinnedArray<byte> KeyEntropy { get; }
    }
}
