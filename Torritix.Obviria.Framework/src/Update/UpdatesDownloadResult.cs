using System.Collections.Generic;

namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The outcome of downloading updates, one result a package.
    /// </summary>
    public class UpdatesDownloadResult
    {
        public List<ExtensibleUpdateComponentApplyResult> UpdateComponentDownloadResultList { get; set; } = new List<ExtensibleUpdateComponentApplyResult>();
    }
}
