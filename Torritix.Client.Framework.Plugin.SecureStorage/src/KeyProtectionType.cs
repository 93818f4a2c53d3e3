namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Defines the various types of protection default for encryption keys
    /// </summary>
    public enum KeyProtectionType
    {
        /// <summary>
        /// The values are single bits, so they can be combined as flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Bit value 1.
        /// </summary>
        Tpm = 0x01,
        /// <summary>
        /// Bit value 2.
        /// </summary>
        LocalMachine = 0x02,
        /// <summary>
        /// Bit value 4.
        /// </summary>
        User = 0x04,
    }
}
