using System.Collections.Generic;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// What a scan found applicable, with the scan's extra results by name.
    /// </summary>
    public class ExtendedApplicableUpdatesData
    {
        public List<TorritixUpdatePackageInfo> PdkUpdates { get; set; } = new List<TorritixUpdatePackageInfo>();

        public Dictionary<string, object> ExtendedResults { get; set; } = new Dictionary<string, object>();
    }
}
