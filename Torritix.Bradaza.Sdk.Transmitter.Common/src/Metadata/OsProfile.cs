namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    public class OsProfile
    {
        public string OobeDate { get; set; }
        public string OsLanguage { get; set; }
        public string ReleaseId { get; set; }
        public string OsVersion { get; set; }
        public int GeoId { get; set; }
    }
}
