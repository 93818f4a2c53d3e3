/*
 * Read-only outcome of a transmission: a TransmissionResult value paired with a message string.
 */
namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

public interface ITransmissionResultAction
{
    TransmissionResult Result { get; }
    string Message { get; }
}
