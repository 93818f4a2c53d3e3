namespace Torritix.TechHub.DataManager;

using System.Collections.Generic;
using Torritix.TechHub.Common;

/// <summary>
/// The SMI policies of the collection, as the built-in resource and the persisted configuration
/// hold them in JSON: for each platform model, the SMI action to take on each of its BIOS versions.
/// </summary>
internal class CollectionSmiPolicies
{
    public string TimeStamp { get; set; }

    public string Version { get; set; }

    public List<PlatformSmiPolicy> PlatformsList { get; set; }

    /// <summary>
    /// The SMI actions of one platform model.
    /// </summary>
    internal class PlatformSmiPolicy
    {
        public string Model { get; set; }

        public List<SmiActionPolicy> SmiActions { get; set; }
    }

    /// <summary>
    /// One SMI action and the BIOS versions it applies to; none means every version.
    /// </summary>
    internal class SmiActionPolicy
    {
        public SmiAction Action { get; set; }

        public List<string> BiosVersions { get; set; }
    }
}
