namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// How a <see cref="JsonSigningVerifier"/> verifies a signed JSON file.
    /// </summary>
    public enum VerifierOption
    {
        /// <summary>
        /// The signature must be made by one of the trusted certificates, or by a certificate that
        /// the signed file carries and that chains to one of them.
        /// </summary>
        DefaultOption = 0,
    }
}
