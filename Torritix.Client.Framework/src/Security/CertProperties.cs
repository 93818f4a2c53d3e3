namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// What a certificate signing request asks for: the subject's names and the key size.
    /// </summary>
    public class CertProperties
    {
        /// <summary>
        /// The name that the certificate is shown by in a certificate store; it is no part of the request.
        /// </summary>
        public string FriendlyName { get; set; }

        public string Title { get; set; }

        public string Organization { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The subject's common name.
        /// </summary>
        public string IssueTo { get; set; }

        public int KeySizeBits { get; set; } = 3072;
    }
}
