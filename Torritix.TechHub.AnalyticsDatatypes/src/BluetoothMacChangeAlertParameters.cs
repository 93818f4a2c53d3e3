using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BluetoothMacChangeAlert class constructor
    /// </summary>
    public record struct BluetoothMacChangeAlertParameters() : IAlertParameters
    {
    }
}
