namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// enum of PCSystem Types.
/// </summary>
public enum PCSystemType
{
    /// <summary>
    /// The unspecified
    /// </summary>
    Unspecified,
    /// <summary>
    /// The desktop
    /// </summary>
    Desktop,
    /// <summary>
    /// The mobile
    /// </summary>
    Mobile,
    /// <summary>
    /// The workstation
    /// </summary>
    Workstation,
    /// <summary>
    /// The enterprise server
    /// </summary>
    EnterpriseServer,
    /// <summary>
    /// The soho server
    /// </summary>
    SOHOServer,
    /// <summary>
    /// The appliance pc
    /// </summary>
    AppliancePC,
    /// <summary>
    /// The performance server
    /// </summary>
    PerformanceServer,
    /// <summary>
    /// The slate
    /// </summary>
    Slate,
    /// <summary>
    /// The maximum
    /// </summary>
    Maximum
}
