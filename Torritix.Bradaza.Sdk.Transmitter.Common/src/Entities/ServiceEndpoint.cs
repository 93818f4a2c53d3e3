namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    public class ServiceEndpoint
    {
        public string DomainName { get; set; }
        public string WebSvcEndPoint { get; set; }
    }
}
