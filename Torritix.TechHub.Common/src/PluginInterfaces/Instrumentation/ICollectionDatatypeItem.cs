namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

/// <summary>
/// Part of Collector plug-ins to work as metadata interface.
/// </summary>
public interface ICollectionDatatypeItem : IDatatypeItem, ICloneable
{
    /// <summary>
    /// Gets or sets the clientappid of the client having published this sample.
    /// </summary>
    public ClientAppId PublishingClientAppId { get; set; }

    /// <summary>
    /// Gets or sets the time interval between consecutive collections.
    /// </summary>
    public TimeSpan? Interval { get; set; }

    /// <summary>
    /// Gets or sets the CollectionId of the collection item that could be shared across clients.
    /// </summary>
    public CollectionId CollectionId { get; set; }
}
