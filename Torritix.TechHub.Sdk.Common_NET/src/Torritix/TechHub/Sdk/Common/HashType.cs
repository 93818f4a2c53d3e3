namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Members take the values 0 to 4 in order, so stored or compared numbers shift if members are
    /// reordered.
    /// </summary>
    public enum HashType
    {
        /// <summary>
        /// The MD5 hash type
        /// </summary>
        MD5,
        /// <summary>
        /// The SHA-1 hash type
        /// </summary>
        SHA1,
        /// <summary>
        /// The SHA-256 hash type
        /// </summary>
        SHA256,
        /// <summary>
        /// The SHA-384 hash type
        /// </summary>
        SHA384,
        /// <summary>
        /// The SHA-512 hash type
        /// </summary>
        SHA512
    }
}
