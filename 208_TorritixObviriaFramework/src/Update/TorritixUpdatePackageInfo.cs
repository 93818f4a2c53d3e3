namespace Torritix.Obviria.Update
{
    /// <summary>
    /// One update package of a scan, download or apply.
    /// </summary>
    public class TorritixUpdatePackageInfo
    {
    }
}
