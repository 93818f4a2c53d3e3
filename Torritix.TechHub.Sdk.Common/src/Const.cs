namespace Torritix.TechHub.Sdk.Common;

/// <summary>
/// Constants of the TechHub SDK.
/// </summary>
public static class Const
{
    /// <summary>
    /// The SDK (plugin API) version that the TechHub plugins report.
    /// </summary>
    public const string SdkVersionString = "3.5.13.8973";
}
