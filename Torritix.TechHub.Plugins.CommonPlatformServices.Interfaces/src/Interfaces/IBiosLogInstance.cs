namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Interface for BiosLogInstance.
/// </summary>

public interface IBiosLogInstance
{
    /// <summary>
    /// Gets the BiosLogType. See: <see cref="BiosLogType"/>.
    /// </summary>
    BiosLogType Type { get; }

    /// <summary>
    /// Gets the index of the Log
    /// </summary>
    int Index { get; }

    /// <summary>
    /// Gets the Raw Buffer bytes.This is <see langword="readonly"/>.
    /// </summary>
    byte[] RawBuffer { get;}

}
