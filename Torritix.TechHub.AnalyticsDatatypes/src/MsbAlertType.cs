/*
 * Lists the alert categories an MSB can report. Each value is numbered explicitly and tagged with
 * its protobuf name, so the numbers stay fixed if members are reordered.
 */
using Google.Protobuf.Reflection;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Defines the possible alert types coming from an MSB
/// </summary>
public enum MsbAlertType
{
    /// <summary>
    /// Zero is what an unset value of this enum holds.
    /// </summary>
    [OriginalName("unknown")]
    Unknown = 0,

    [OriginalName("health")]
    Health = 1,

    [OriginalName("power_design")]
    PowerDesign = 2,

    [OriginalName("bios_design")]
    BiosDesign = 3,

    [OriginalName("driver")]
    Driver = 4,

    [OriginalName("native_service_or_application")]
    NativeServiceOrApplication = 5,

    [OriginalName("third_patry_application")]
    ThirdPatryApplication = 6,

    [OriginalName("not_suspended")]
    NotSuspended = 7,
}
