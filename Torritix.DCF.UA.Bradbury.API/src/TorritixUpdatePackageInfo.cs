namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// An update package that the update service offers, as the plugin's callers see it.
    /// </summary>
    public class TorritixUpdatePackageInfo
    {
        public string ReleaseId { get; set; }

        public string Name { get; set; }
    }
}
