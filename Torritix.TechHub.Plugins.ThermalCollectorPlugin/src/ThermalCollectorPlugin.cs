/*
 * Hub collector plugin exposing four thermal collections: thermistor readings, thermistor static
 * descriptions, the current user-selectable thermal table mode and per-socket CPU temperatures.
 * Each data source is a Lazy retriever, so nothing is resolved until a collection method first
 * reads it. All three retrievers share one lazily resolved platform services instance, found
 * through the agent's plugin manager. The thermistor collections throw when a specific id is not
 * found. The CPU collection returns an empty list instead, and the thermal table collection
 * ignores the id.
 */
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

/// <summary>
/// the thermal plugin for the Hub
/// </summary>
[DtpPlugin(Id, Name, Description)]
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
public class ThermalCollectorPlugin : BaseCollectorPlugin
{
    private const string Id = "{a6771514-d090-4278-860e-7f10da5f5cb8}";
    private const string Name = "Thermal Plugin";
    private const string LogId = "TherColl";
    private const string Description = "Collect the information of the thermal status";
    /// <summary>
    /// Nullable Lazy wrappers: a null Value makes the matching collection method return an empty
    /// list or null instead of throwing.
    /// </summary>
    private Lazy<IThermalInfoRetriever?> _thermalInfoRetriever;
    private Lazy<IUserSelectableThermalTablesInfoRetriever?> _usttInfoRetriever;
    private Lazy<ICpuThermalDataRetriever?> _cpuThermalRetriever;

    /// <summary>
    /// The CPS.
    /// </summary>
    private readonly Lazy<ICommonPlatformServices> _cps;

    /// <summary>
    /// Initializes a new instance of the <see cref="ThermalCollectorPlugin"/> class.
    /// </summary>
    /// <param name="agent">The agent.</param>
    public ThermalCollectorPlugin(IAgent agent)
    : base(LogId)
    {
        // Initialize services
        _cps = new Lazy<ICommonPlatformServices>(ResolveCps);
        // The retrievers are built on first access, which also forces the platform services to
        // resolve. With the default Lazy mode, an exception from a factory is cached and rethrown
        // on each later Value access.
        _thermalInfoRetriever = new Lazy<IThermalInfoRetriever?>(ResolveThermalInfoRetriever);
        _usttInfoRetriever = new Lazy<IUserSelectableThermalTablesInfoRetriever?>(ResolveUsttThermalInfoRetriever);
        _cpuThermalRetriever = new Lazy<ICpuThermalDataRetriever?>(ResolveCpuThermalRetriever);
    }

    #region --- Collector Methods ---
    internal const string ErrorMessage = "Failure during the collection of Thermal information.";

#nullable enable
    [CollectionMethod]
    private List<CollectionDatatypeItem<ThermalInfo>>? CollectThermalInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        // A missing retriever becomes an empty sequence, so with IsAll the result is an empty
        // list.
        var collectionDatatype = _thermalInfoRetriever.Value?.GetAllThermalInfo() ?? Enumerable.Empty<CollectionDatatypeItem<ThermalInfo>>();

        if (itemId.IsAll)
            return collectionDatatype.ToList();

        var items = collectionDatatype.Where(item => item.ItemId == itemId).ToList();

        // Only a specific id reaches this point; no match throws ArgumentOutOfRangeException
        // rather than returning an empty list.
        if (!items.Any())
            throw new ArgumentOutOfRangeException(nameof(itemId), $"given value = {itemId} does not exist");

        return items;
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<ThermalStaticInfo>>? CollectThermalStaticInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        // Same filtering rules as CollectThermalInfo, applied to the static descriptions.
        var collectionDatatype = _thermalInfoRetriever.Value?.GetAllThermalStaticInfo() ?? Enumerable.Empty<CollectionDatatypeItem<ThermalStaticInfo>>();

        if (itemId.IsAll)
            return collectionDatatype.ToList();

        var items = collectionDatatype.Where(item => item.ItemId == itemId).ToList();

        if (!items.Any())
            throw new ArgumentOutOfRangeException(nameof(itemId), $"given value = {itemId} does not exist");

        return items;
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<UserSelectableThermalTablesInfo>>? CollectUSTTInfo(ItemId _, CancellationToken cancellationToken)
    {
        // The item id is ignored; the result is whatever the retriever returns, or null when there
        // is no retriever.
        return _usttInfoRetriever.Value?.GetCurrentThermalMode();
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<CpuThermalData>>? CollectCpuThermalData(ItemId itemId, CancellationToken _)
    {
        var cpuThermalRetriever = _cpuThermalRetriever.Value;
        if (cpuThermalRetriever is null) return null;
        // Filtering by item id happens inside the retriever. Each item is stamped with the time it
        // is projected, so timestamps within one list can differ slightly.
        return (from entry in cpuThermalRetriever.GetCpuThermalData(itemId)
                select new CollectionDatatypeItem<CpuThermalData>(entry.ThermalData, entry.Cpu_Socket, DateTimeOffset.UtcNow)).ToList();
    }
    #endregion
    #region --- Initialization ---
    private ICommonPlatformServices ResolveCps()
    {
        // Takes the first statically resolved plugin implementing ICommonPlatformServices; if none
        // is found, throws UnavailablePluginDependencyException.
        var _cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(Client.Framework.Common.PluginResolution.Static)?.FirstOrDefault();
        if (_cps is not null)
        {
            return _cps;
        }
        throw new UnavailablePluginDependencyException("ICommonPlatformServices is not ready - the CPS cannot be resolved.");
    }

    private IThermalInfoRetriever? ResolveThermalInfoRetriever()
    {
        return new ThermalInfoRetriever(_log, _cps.Value);
    }

    private IUserSelectableThermalTablesInfoRetriever? ResolveUsttThermalInfoRetriever()
    {
        return new UserSelectableThermalTableDataRetriever(_log, _cps.Value);
    }

    private ICpuThermalDataRetriever? ResolveCpuThermalRetriever()
    {
        ICpuThermalDataRetriever _cpuRetriever;
        _cpuRetriever = new CpuThermalDataRetriever();
        // Argument order matters: Setup reads the services from the first slot and the log from
        // the second.
        _cpuRetriever.Setup(_cps.Value, _log);
        return _cpuRetriever;
    }
    #endregion
}
