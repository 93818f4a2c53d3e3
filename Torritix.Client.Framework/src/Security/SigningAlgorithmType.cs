namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// How a certificate signing request is signed with its RSA key.
    /// </summary>
    public enum SigningAlgorithmType
    {
        /// <summary>
        /// PKCS #1 v1.5 padding over SHA-512.
        /// </summary>
        Rsa3072Sha512,

        /// <summary>
        /// PSS padding over SHA-384, as the enhanced registration's PS384 tokens.
        /// </summary>
        Enhanced,
    }
}
