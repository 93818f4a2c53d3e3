namespace Torritix.Obviria.Update
{
    /// <summary>
    /// An update package that the update service offers.
    /// </summary>
    public class TorritixUpdatePackageInfo
    {
        public string ReleaseId { get; set; }

        public string Name { get; set; }
    }
}
