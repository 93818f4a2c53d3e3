/*
 * Builds fixed paths under the machine-wide common application data folder: a Torritix root, a DTP
 * platform folder inside it, and subfolders for logs, clients, a database with its secure store,
 * Bradaza and temporary files. The fields only combine strings and create no directories. Static
 * initializers run in textual order, so each field can build on the ones above it.
 */
namespace Torritix.TechHub.Common;

using System;
using System.IO;

public static class KnownFolders
{
    public static readonly string CommonTorritixData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix");
    public static readonly string TorritixTechHubPlatform = Path.Combine(CommonTorritixData, "DTP");
    public static readonly string Logs = Path.Combine(TorritixTechHubPlatform, "Logs");
    public static readonly string Clients = Path.Combine(TorritixTechHubPlatform, "Clients");
    public static readonly string Database = Path.Combine(TorritixTechHubPlatform, "DB");
    public static readonly string SecureStore = Path.Combine(Database, "SecureStore");
    public static readonly string Bradaza = Path.Combine(TorritixTechHubPlatform, "Bradaza");
    public static readonly string SecureTemp = Path.Combine(TorritixTechHubPlatform, "Temp");
    /// <summary>
    /// Sits beside DTP under the Torritix root, not inside the platform folder.
    /// </summary>
    public static readonly string TelemetryAudit = Path.Combine(CommonTorritixData, "Audit", "Telemetry");
}
