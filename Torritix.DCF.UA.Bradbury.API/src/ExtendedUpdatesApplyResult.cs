using System.Collections.Generic;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The outcome of applying updates, one result a package, with the apply's extra results by name.
    /// </summary>
    public class ExtendedUpdatesApplyResult
    {
        public List<UpdateComponentResult> UpdateComponentApplyResultList { get; set; } = new List<UpdateComponentResult>();

        public Dictionary<string, object> _ExtendedResults { get; set; } = new Dictionary<string, object>();
    }
}
