namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The proxy's account, its password encrypted.
    /// </summary>
    public class ProxyCredential
    {
        public string Domain { get; set; }

        public string UserName { get; set; }

        public string EncryptedCredential { get; set; }
    }
}
