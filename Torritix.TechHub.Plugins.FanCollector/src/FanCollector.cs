using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins;

[DtpPluginAttribute(Id, Name, Description)]
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
public class FanCollector : BaseCollectorPlugin
{
    private const string Id = "{0a13cd07-4db1-436e-9879-7dda26b188a1}";
    private const string Name = "Fan Collector Plugin";
    private const string LogId = "FanColl";
    private const string Description = "Collect fan data";

    private readonly Lazy<IFanDataRetriever> _fanRetriever;
    internal const string ErrorMessage = "Failure during the collection of Fan information.";

    public FanCollector(IAgent agent) : base(LogId)
    {
        // The retriever is built lazily, so plugin lookup and the first fan enumeration happen on
        // the first collection call rather than at construction. If the lookup throws, the exception
        // is not cached and the next access tries again.
        _fanRetriever = new Lazy<IFanDataRetriever>(() => {
            var cps = this._agent.PluginManager
           .FindPluginsByType<ICommonPlatformServices>(PluginResolution.LatestVersionOnly).FirstOrDefault();

            // A missing platform-services plugin surfaces as an exception to the caller instead of
            // an empty result.
            if (cps == null)
            {
                throw new UnavailablePluginDependencyException("The CPS cannot be resolved.");
            }

            return new FanDataRetriever(this._log, cps);
        }, LazyThreadSafetyMode.PublicationOnly);
    }

    /// <summary>
    /// Collect fan data
    /// </summary>
    /// <param name="itemId">An identifier for collection used by the orchestrator</param>
    /// <param name="cancellationToken">A token used for timeout signaling</param>
    /// <returns>List of CollectionDatatypeItem objects containing the datatype and item ownership</returns>
    /// <exception cref="ArgumentOutOfRangeException">When the item id does not match anything</exception>
    [CollectionMethod]
    private List<CollectionDatatypeItem<FanData>> CollectFanData(ItemId itemId, CancellationToken cancellationToken)
    {
        // A null list means enumeration failed or returned nothing; that case yields an empty
        // list, and no per-item lookup is attempted.
        var allFans = _fanRetriever.Value?.GetAllFanInfo();
        if (allFans == null)
        {
            return new List<CollectionDatatypeItem<FanData>>();
        }

        if (itemId.IsAll)
        {
            return allFans
                .Select(fan => new CollectionDatatypeItem<FanData>(fan.Info, fan.ItemId, fan.CollectionTime))
                .ToList();
        }

        // More than one entry can match one itemId; all matches are returned.
        var filteredFans = allFans
            .Where(fan => fan.ItemId == itemId)
            .Select(fan => new CollectionDatatypeItem<FanData>(fan.Info, fan.ItemId, fan.CollectionTime))
            .ToList();

        // An unknown itemId throws, while a failed enumeration returns empty, so callers can tell
        // the two apart.
        if (!filteredFans.Any())
        {
            throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
        }

        return filteredFans;
    }

    /// <summary>
    /// Collect fan static data
    /// </summary>
    /// <param name="itemId">An identifier for collection used by the orchestrator</param>
    /// <param name="cancellationToken">A token used for timeout signaling</param>
    /// <returns>List of CollectionDatatypeItem objects containing the datatype and item ownership</returns>
    /// <exception cref="ArgumentOutOfRangeException">When the item id does not match anything</exception>
    [CollectionMethod]
    private List<CollectionDatatypeItem<FanStaticData>> CollectFanStaticData(ItemId itemId, CancellationToken cancellationToken)
    {
        // Static data comes from the snapshot taken when the retriever was built, so fans that
        // appear or vanish later are not reflected here.
        var allFans = _fanRetriever.Value?.GetAllFanStaticInfo();
        if (allFans == null)
        {
            return new List<CollectionDatatypeItem<FanStaticData>>();
        }

        if (itemId.IsAll)
        {
            return allFans
                .Select(fan => new CollectionDatatypeItem<FanStaticData>(fan.Info, fan.ItemId, fan.CollectionTime))
                .ToList();
        }

        var filteredFans = allFans
            .Where(fan => fan.ItemId == itemId)
            .Select(fan => new CollectionDatatypeItem<FanStaticData>(fan.Info, fan.ItemId, fan.CollectionTime))
            .ToList();

        if (!filteredFans.Any())
        {
            throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
        }

        return filteredFans;
    }
}
