using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Interface for BiosLog
/// </summary>
public interface IBiosLog
{
    /// <summary>
    /// Fixed buffer size
    /// </summary>
    const uint RequestBuffSize = 16;   

    /// <summary>
    /// Enumerates only those items of the respective BiosLog as per BiosLogType
    ///  '0' = EnumEVTLogByTypeOnly 
    ///  '1' - PowerOn
    ///  '2' - Progress
    ///  '3' - Thermal
    ///  '4' - BiosLed
    /// Uses System Diagnostics Public ID function call
    /// </summary>
    List<IBiosLogInstance> EnumerateBiosLogByType(BiosLogType type);

    /// <summary>
    /// API to clear the Bios Log.
    /// </summary>
    /// <returns><see langword="true"/> if Bios log cleared; otherwise <see langword="false"/></returns>
    bool ClearBiosLog();

    /// <summary>
    /// API to Get Progress code.
    /// </summary>
    /// <returns>
    /// The List of progress code.
    /// </returns>
    List<ushort> GetProgressCode(bool current = false, bool pwrEvent = false);

    /// <summary>
    /// API to Set Progress code.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if value was set; otherwise <see langword="false"/>
    /// </returns>
    bool SetProgressCode(int index, ushort setCode);

}
