namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    public class DeviceProfile
    {
        public string ServiceTag { get; set; }
        public string DeviceActiveID { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public OsProfile OsProfile { get; set; }
    }
}
