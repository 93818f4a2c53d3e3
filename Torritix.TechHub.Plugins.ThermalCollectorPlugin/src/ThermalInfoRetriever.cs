/*
 * Collects thermistor readings and descriptions from the platform services' DACI thermal list. The
 * constructor indexes that list once by each sensor's Index. The private helpers look sensors up
 * by that key and return null or Unknown when it is absent. Both public methods walk the same map
 * and name each sensor by its location plus a running count per location. As a result, a sensor
 * gets the same item id in the live and static collections as long as the map order is unchanged.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins;

public class ThermalInfoRetriever : DebugExProperty, IThermalInfoRetriever
{
    private readonly IDtpLog _log;
    private readonly Dictionary<int, IThermal> _thermalMap = new();

    public ThermalInfoRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
    {
        _log = log;

        // A null list leaves the map empty, so both collections then return empty lists.
        var daciThermals = cps.EnumerateThermals(SupportedDataRetrievalInterface.DACI);
        daciThermals?.ForEach(item =>
        {
            // A duplicated Index is logged and the later entry overwrites the earlier one, so only
            // one sensor per Index is kept.
            if (_thermalMap.ContainsKey(item.Index))
            {   // instead of assert fail
                log.Error("retrieved thermal list contains invalid item")
                    .Debug($"{nameof(IThermal)}.{nameof(IThermal.Index)} = {item.Index} is duplicated");
            }

            _thermalMap[item.Index] = item;
        });
    }

    #region --- Privates ---
    private string? GetDescription(int index)
    {
        // Returns null for an unknown index or a null entry; otherwise returns the sensor name
        // without leading or trailing whitespace.
        if (!_thermalMap.TryGetValue(index, out var thermal)) return null;
        if (thermal is null) return null;
        return thermal.Name.Trim();
    }

    private ThermalLocation GetLocation(int index)
    {
        var location = ThermalLocation.Unknown;

        if (_thermalMap.TryGetValue(index, out var thermal))
        {
            // The sensor type is shifted by one to map onto ThermalLocation, so type 0 becomes
            // location value 1. Values outside the enum fall back to Unknown, as does a missing
            // index.
            var probe = (ThermalLocation)((int)thermal.Type + 1);
            if (EnumValidator.IsValid(probe))
            {
                location = probe;
            }
        }

        return location;
    }

    private TemperatureInfo? GetCurrentTemperatureReading(int index)
    {
        // An unknown index yields null, which GetAllThermalInfo turns into a null temperature.
        return (!_thermalMap.TryGetValue(index, out var thermal)) ? null : thermal.GetCurrentTemperatureReading();
    }
    #endregion

    #region --- IThermalInfoRetriever interface ---
    public List<CollectionDatatypeItem<ThermalInfo>>? GetAllThermalInfo()
    {
        // The counter per location is local to the call, so numbering restarts at 0 every time.
        Dictionary<ThermalLocation, int> locationCountMap = [];
        // Every item in one call shares this single timestamp, taken before the query runs.
        DateTimeOffset now = DateTimeOffset.UtcNow;

        // The let with the assignment stores the new count as a side effect while ToList
        // enumerates. Two sensors at the same location get ids ending _0 and _1, and a third at
        // another location gets _0.
        var collection =
                        from item in _thermalMap
                        let index = item.Value.Index
                        let location = GetLocation(index)
                        let count = (locationCountMap.TryGetValue(location, out var cnt) ? cnt + 1 : 0)
                        let retVal = (locationCountMap[location] = count)
                        let data = new ThermalInfo
                        {
                            Description = GetDescription(index),
                            Location = location,
                            TemperatureInCelsius = GetCurrentTemperatureReading(index)?.CurrentTemp
                        }
                        select new CollectionDatatypeItem<ThermalInfo>(data, new ItemId($"Thermistor_{location}_{count}"), now);

        return collection.ToList();
    }

    public List<CollectionDatatypeItem<ThermalStaticInfo>>? GetAllThermalStaticInfo()
    {
        Dictionary<ThermalLocation, int> locationCountMap = [];
        DateTimeOffset now = DateTimeOffset.UtcNow;

        // Uses the same per-location numbering as GetAllThermalInfo, so the ids match the live
        // readings; no temperature is read here.
        var collection =
                        from item in _thermalMap
                        let index = item.Value.Index
                        let location = GetLocation(index)
                        let count = (locationCountMap.TryGetValue(location, out var cnt) ? cnt + 1 : 0)
                        let retVal = (locationCountMap[location] = count)
                        select new CollectionDatatypeItem<ThermalStaticInfo>(new()
                            {
                                Description = GetDescription(index),
                                Location = location,
                            }, new ItemId($"Thermistor_{location}_{count}"), now);

        return collection.ToList();
    }
    #endregion
}
