using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Interface for BiosConfiguration.
/// </summary>
public interface IBiosConfigAPI
{
    /// <summary>
    /// Gets the List of Bios attribute names.
    /// </summary>
    List<string>    GetBiosAttributeNames();

    /// <summary>
    /// Gets the specified Bios attribute
    /// </summary>
    /// <param name="attributeName">The Attribute Name</param>
    /// <returns>
    /// The internal BiosAttribute.
    /// </returns>
    IBiosAttribute  GetBiosAttribute(string attributeName);

    /// <summary>
    /// Sets the Bios attribute
    /// </summary>
    /// <param name="attributeName">Attribute name</param>
    /// <param name="value">Value to set.See <see cref="IBiosAttribute.ValueType"/></param>
    void            SetBiosAttribute(string attributeName, object value);


}
