/*
 * Lists disk kinds, each value tagged with the name used for it in protobuf.
 */
using Google.Protobuf.Reflection;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    public enum DiskType
    {
        [OriginalName("disktype_unknown")]
        Unknown = 0,
        [OriginalName("nvme")]
        Nvme = 1,
        [OriginalName("sata")]
        Sata = 2
    }
}
