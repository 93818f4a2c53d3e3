using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// The IntegratedGPU collector methods.
/// </summary>
[DtpPlugin("{b70bbd46-863a-4146-9a1c-5d2d7e661866}",
          "Integrated GPU Collector Plugin",
          "Integrated gpu data telemetry")]
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
public class IntegratedGpuCollector : BaseCollectorPlugin
{
    private const string Id = "{b70bbd46-863a-4146-9a1c-5d2d7e661866}";
    private const string Name = "Integrated GPU Collector Plugin";
    private const string LogId = "IGpu";
    private const string Description = "Integrated gpu data telemetry";
    private Lazy<IIntegratedGpuDataRetriever>? _igpuRetriever;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegratedGpuCollector"/> class.
    /// </summary>
    /// <param name="agent">IAgent.</param>
    public IntegratedGpuCollector(IAgent? agent)
        : base(LogId)
    {
    }

    /// <summary>
    /// OnStart initializing the integrated GPU data retriever.
    /// </summary>
    public override void OnStart()
    {
        InitializeIgpuRetriever();
    }

    /// <summary>
    /// Collects the Integrated GPU data.
    /// </summary>
    /// <param name="itemId">The item id.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns> The Integrated GPU data.</returns>
    /// <exception cref="UnsupportedItemIdException">ItemId is not supported.</exception>
    [CollectionMethod]
    public List<CollectionDatatypeItem<IntegratedGpuData>> CollectIntegratedGpuData(
        ItemId itemId,
        CancellationToken cancellationToken)
    {
        // The retriever is created here on first use, so a missing CPS plugin surfaces as
        // UnavailablePluginDependencyException from this call, not from OnStart. The
        // null-forgiving operator relies on OnStart having run first.
        if (!_igpuRetriever!.Value.IsAvailable())
        {
            ThrowDatatypeNotApplicableOn(
                "this machine. It may be due to the lack of support for the Intel Innovation Platform Framework (IPF)");
        }

        // Availability is checked before the item id, so an unsupported machine reports
        // not-applicable even for a specific-item request.
        if (itemId.IsSpecific)
        {
            throw new UnsupportedItemIdException("itemId is not supported in this IntegratedGpuData");
        }

        // The whole snapshot is returned as one item under the fixed "IGpu" id, stamped in UTC at
        // collection time.
        return [new CollectionDatatypeItem<IntegratedGpuData>(_igpuRetriever.Value.GetIntegratedGpuData(), new ItemId(LogId), DateTimeOffset.UtcNow)];
    }

    private void InitializeIgpuRetriever()
    {
        // The factory is deferred so that plugin lookup happens on first collection, after other
        // plugins have had a chance to load. A thrown exception is not cached, so a failed
        // lookup is tried again on the next call.
        _igpuRetriever = new Lazy<IIntegratedGpuDataRetriever>(() =>
        {
            // Only the first CPS plugin found is used, and any others are ignored.
            var cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.None).FirstOrDefault();
            if (cps is null)
            {
                throw new UnavailablePluginDependencyException("The CPS cannot be resolved.");
            }

            return new IntegratedGpuDataRetriever(_log, cps);
        }, LazyThreadSafetyMode.PublicationOnly);
    }
}
