namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Lists the models that the server can reach, by capability.
/// </summary>
public interface IModelRouteCore
{
    /// <summary>
    /// Capability name to the names of the models that offer it.
    /// </summary>
    Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetAvailableModelsAsync(CancellationToken ct);
}
