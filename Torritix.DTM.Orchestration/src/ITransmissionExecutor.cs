namespace Torritix.DTM.Orchestration;

/// <summary>
/// The executor that transmits bundles through the transmission request handler.
/// </summary>
public interface ITransmissionExecutor
{
}
