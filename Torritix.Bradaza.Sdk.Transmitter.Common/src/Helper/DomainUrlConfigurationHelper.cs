namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// The service address the client was created with.
    /// </summary>
    public sealed class DomainUrlConfigurationHelper
    {
        public static DomainUrlConfigurationHelper Instance { get; } = new DomainUrlConfigurationHelper();

        public string AbsoluteUri { get; private set; }

        public void SetAbsoluteUri(string absoluteUri)
        {
            AbsoluteUri = absoluteUri;
        }
    }
}
