namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

using System;
using System.Collections.Generic;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata.Interfaces;

/// <summary>
/// Interface for implementation of Alert Producer Plugins to serves as a template.
/// </summary>
public interface IAlerter : IMetadataProducer<IAlertDatatypeMetadata>
{
    /// <summary>
    /// Computes and returns alert.
    /// </summary>
    /// <param name="datatypeId">DatatypeId for alert datatype.</param>
    /// <param name="itemId">Alert item id.</param>
    /// <param name="parameters">alert parameters.</param>
    /// <param name="dependencies">IAnalysisDatatypeItems and ICollectionDatatypeItems being used for the calculations.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Client and their AlertDatatypeItem that represents the alert.</returns>
    Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> RunAlert(DatatypeId datatypeId, ItemId itemId, Dictionary<ClientAppId, IAlertParameters> parameters, Dictionary<Type, IEnumerable<SampleData>> dependencies, CancellationToken ct);
}
