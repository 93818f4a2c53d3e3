namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

/// <summary>
/// Reads the raw SMBIOS table data.
/// </summary>
public interface ISmBiosReader
{
    #region Public Methods

    /// <summary>
    /// Raw SMBIOS table data representation.
    /// </summary>
    /// <returns>Raw byte data for the entire table set.</returns>
    byte[]? GetBytes();

    #endregion
}
