/*
 * Returns dock data as strings. The telemetry call also takes a length by ref, so the callee can
 * update it.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IDockApiCaller
    {
        string GetDockData();

        string GetDockInfo();

        string GetDockTelemetryJsonData(ref ushort dockTelemetryJsonDataLength);        
    }
}
