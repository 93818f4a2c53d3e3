using System.Collections.Generic;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The outcome of downloading updates, one result a package.
    /// </summary>
    public class UpdatesDownloadResult
    {
        public List<UpdateComponentResult> UpdateComponentDownloadResultList { get; set; } = new List<UpdateComponentResult>();
    }
}
