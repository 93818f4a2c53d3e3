namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Status of an installed item.
/// </summary>
/// <param name="ItemStatus">The item status.</param>
/// <param name="ItemRequirement">The item requirement.</param>
/// <param name="ItemBufferLength">The item buffer length.</param>
/// <param name="ItemName">Name of the item.</param>
public record InstalledItemStatus ( uint ItemStatus, uint ItemRequirement, uint ItemBufferLength, string ItemName );
