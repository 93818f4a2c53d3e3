using System;

/// <summary>
///     Information about an installed model.
/// </summary>
public class ModelInfo
{
    /// <summary>
    /// Every property is required, so initializers must set all five.
    /// </summary>
    public required string ModelName { get; init; }

    public required string Version { get; init; }

    public required DateTime InstallDate { get; init; }

    public required string SystemTag { get; init; }

    public required string Key { get; init; }
}
