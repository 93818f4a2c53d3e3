/*
 * Reads the current user-selectable thermal mode from platform services and wraps it as the single
 * item the thermal collector returns for this data. Each call to GetCurrentThermalMode makes one
 * fresh platform-services call, with nothing cached. A failed read is logged and becomes an empty
 * result.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Reads the user-selected thermal mode through a platform-services call.
/// </summary>
public class UserSelectableThermalTableDataRetriever : DebugExProperty, IUserSelectableThermalTablesInfoRetriever
{
    private readonly IDtpLog _log;
    private readonly ICommonPlatformServices _cps;
    private readonly DaCallStandardInterface _getUSTTThermalInfoCommand = new()
    {
        Class = 0x11,
        Selector = 0x13,
        cbArg1 = 0x00,
    };

    public UserSelectableThermalTableDataRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
    {
        _log = log;
        _cps = cps;
    }

    #region --- IUserSelectableThermalTablesInfoRetriever interface ---
    public List<CollectionDatatypeItem<UserSelectableThermalTablesInfo>>? GetCurrentThermalMode()
    {
        try
        {
            GetUSTT.Result result = _cps.CallDaciFunction<GetUSTT, GetUSTT.Result>( );
            // The raw mode value is cast straight to the enum, so a value with no matching member
            // passes through as that number rather than becoming NotSupported.
            var data = new UserSelectableThermalTablesInfo
            {
                CurrentThermalMode = (USTTThermalMode)result.CurrentThermalMode,
            };

            // The single item always has the id "USTT" and is timestamped at read time, in UTC.
            return [new CollectionDatatypeItem<UserSelectableThermalTablesInfo>(data, new ItemId("USTT"), DateTimeOffset.UtcNow)];
        }
        catch(Exception ex)
        {
            _log.Error(ex, $"{nameof(GetCurrentThermalMode)}: Unexpected error");
            // An empty list rather than a rethrow keeps the failure from reaching the collector,
            // which then reports no items for this read.
            return [];
        }
    }

    /// <summary>
    /// Maps single-bit flags to modes. Zero, combined bits or any other value become NotSupported.
    /// </summary>
    private static USTTThermalMode GetThermalMode(byte cbRes3) =>
        cbRes3 
            switch
        {
            0x01 => USTTThermalMode.Quiet,
            0x02 => USTTThermalMode.Balanced,
            0x04 => USTTThermalMode.Optimized,
            0x08 => USTTThermalMode.CoolBottom,
            _ => USTTThermalMode.NotSupported
        };
    #endregion
}
