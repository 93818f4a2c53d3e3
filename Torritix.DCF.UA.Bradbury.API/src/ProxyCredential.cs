namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The proxy's account; Credential is the plain password, which the proxy encrypts before it passes it on.
    /// </summary>
    public class ProxyCredential
    {
        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Credential { get; set; }
    }
}
