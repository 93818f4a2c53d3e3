/*
 * Collects Nvidia graphics information as CollectionDatatypeItem lists through two methods marked
 * [CollectionMethod], one for dynamic data and one for static data. Both methods ask one
 * retriever, built in the constructor, for the entries of every instance. They then return either
 * all entries or only those whose instance id matches the requested ItemId. Each entry is wrapped
 * with an ItemId built from its InstanceId and with its own collection time.
 */
namespace Torritix.TechHub.Plugins;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;


/// <summary>
/// DTP plugin Nvidia Graphic.
/// </summary>
[DtpPluginAttribute(Id, Name, Description)]
public class NvidiaGraphicPlugin : BaseCollectorPlugin
{
    /// <summary>
    /// Passed with Name and Description to the DtpPluginAttribute on the class, while LogId goes to
    /// the base constructor.
    /// </summary>
    private const string Id = "{b7ae54c6-d6c0-4308-8346-66136966e955}";
    private const string Name = "Nvidia Graphic Collector Plugin";
    private const string LogId = "NVGRAPH";
    private const string Description = "Collect graphic information for Nvidia.";
    private readonly INvidiaGraphicRetriever _retriever;


    /// <summary>
    /// Initializes a new instance of the <see cref="NvidiaGraphicPlugin"/> class.
    /// </summary>
    /// <param name="agent">The DCF agent interface.</param>
    public NvidiaGraphicPlugin(IAgent agent) : base(LogId)
    {
        // The base constructor runs before this body, so the retriever receives the _log the base
        // class holds at that point.
        this._retriever = new NvidiaGraphicRetriever(this._log);
    }


    /// <summary>
    /// Returns a list of <see cref="NvidiaGraphicDynamicInfo"/>.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns><see cref="CollectionDatatypeItem{NvidiaGraphicDynamicInfo}"/></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CollectionMethod]
    private List<CollectionDatatypeItem<NvidiaGraphicDynamicInfo>> CollectDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        var allDynamicInfo = this._retriever.GetGraphicDynamicInfo();
        // A null result gives an empty list for any itemId, including a specific one, so this path
        // never throws.
        if (allDynamicInfo is null)
        {
            return Enumerable.Empty<CollectionDatatypeItem<NvidiaGraphicDynamicInfo>>().ToList();
        }

        // Every entry is returned and none is filtered out, so an empty but non-null result gives
        // an empty list here.
        if (itemId.IsAll)
        {
            return (from dynamicInfoEx in allDynamicInfo
                    select new CollectionDatatypeItem<NvidiaGraphicDynamicInfo>(
                        dynamicInfoEx.DynamicInfo,
                        new ItemId(dynamicInfoEx.InstanceId),
                        dynamicInfoEx.CollectionTime
                    )).ToList();
        }

        // All entries whose ItemId compares equal to itemId under == are kept. Several entries can
        // share one InstanceId, so the list may hold more than one item.
        var filteredInfo = (from dynamicInfoEx in allDynamicInfo
                            let instanceItemId = new ItemId(dynamicInfoEx.InstanceId)
                            where instanceItemId == itemId
                            select new CollectionDatatypeItem<NvidiaGraphicDynamicInfo>(
                                dynamicInfoEx.DynamicInfo,
                                instanceItemId,
                                dynamicInfoEx.CollectionTime
                            )).ToList();

        // Unlike the null case, a non-null result with no match throws. For example, with entries
        // for instances A and B, a request for C throws and a request for A returns A's entry.
        if (!filteredInfo.Any())
        {
            throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
        }

        return filteredInfo;
    }


    /// <summary>
    /// Returns a list of <see cref="NvidiaGraphicStaticInfo"/>.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns><see cref="CollectionDatatypeItem{NvidiaGraphicStaticInfo}"/></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [CollectionMethod]
    private List<CollectionDatatypeItem<NvidiaGraphicStaticInfo>> CollectStaticInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        // Follows the same steps as CollectDynamicInfo, but reads StaticInfo from each entry.
        var allStaticInfo = this._retriever.GetGraphicStaticInfo();
        if (allStaticInfo is null)
        {
            return Enumerable.Empty<CollectionDatatypeItem<NvidiaGraphicStaticInfo>>().ToList();
        }

        // Returns one item per entry, with no filtering.
        if (itemId.IsAll)
        {
            return (from staticInfoEx in allStaticInfo
                    select new CollectionDatatypeItem<NvidiaGraphicStaticInfo>(
                        staticInfoEx.StaticInfo,
                        new ItemId(staticInfoEx.InstanceId),
                        staticInfoEx.CollectionTime
                    )).ToList();
        }

        // Keeps every entry whose ItemId equals itemId under ==.
        var filteredInfo = (from staticInfoEx in allStaticInfo
                            let instanceItemId = new ItemId(staticInfoEx.InstanceId)
                            where instanceItemId == itemId
                            select new CollectionDatatypeItem<NvidiaGraphicStaticInfo>(
                                staticInfoEx.StaticInfo,
                                instanceItemId,
                                staticInfoEx.CollectionTime
                            )).ToList();

        // This point is reached only with a non-null retriever result and a specific itemId that
        // matched nothing.
        if (!filteredInfo.Any())
        {
            throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
        }

        return filteredInfo;
    }


    /// <summary>
    /// Being internal, this message text is open to other types in this assembly.
    /// </summary>
    internal const string ErrorMessage = "Failure during the collection of Nvidia graphic data.";
}
