namespace Torritix.TechHub.Common;

/// <summary>
/// The classes of data that a transmission carries; they combine, as in GeneralIT | ThirdPartyData.
/// Unknown (None), the default, says that a payload unit takes the classification of its
/// transmission's configuration.
/// </summary>
[Flags]
public enum DataClassificationId
{
    Unknown = 0,
    None = Unknown,
    NotClassified = 1,
    Diagnostic = 2,
    GeneralIT = 4,
    TelemetryAndRawData = 8,
    ThirdPartyData = 16,
}
