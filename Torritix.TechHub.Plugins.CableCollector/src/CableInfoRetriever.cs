/*
 * Builds the cable records the plugin reports, using a CableDataRetriever it creates for itself.
 * GetAllCableInfo refreshes that retriever once, then asks for the current and history state of
 * every CableName value and keeps only names with usable results. GetInstalledItemStatus reads
 * installed-item records from the platform's misc service and converts their numeric codes.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Datatypes;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using InstalledItemStatus = Torritix.TechHub.Datatypes.InstalledItemStatus;


namespace Torritix.TechHub.Plugins;

public class CableInfoRetriever : ICableInfoRetriever
{
    public CableInfoRetriever(IDtpLog log, ICommonPlatformServices cps)
    {
        _log = log;
        _cps = cps;
        // Creating the retriever here also reads the paid supported and blocked bits, so they stay
        // fixed for this instance's lifetime.
        _cableData = new CableDataRetriever(log, cps);
    }

    private readonly IDtpLog _log;
    private readonly ICableDataRetriever _cableData;
    private readonly ICommonPlatformServices _cps;

    public List<CableInfoEx> GetAllCableInfo()
    {
        var cableInfoCol = new List<CableInfoEx>();

        // This call must come before the state queries below; without it they find no result data
        // and report NotTested.
        _cableData.Retrieve();

        foreach (CableName item in Enum.GetValues(typeof(CableName)))
        {
            var cableInfo = new CableInfoEx
            {
                InstanceId = $"Cable_{item}",
                CollectionTime = DateTimeOffset.UtcNow,
                Info = new CableInfo
                {
                    Name = item,
                    CurrentState = _cableData.GetCurrentState(item),
                    HistoryState = _cableData.GetHistoryState(item),
                    Description = "Cable"
                }
            };
            cableInfo.Info.Capability.Add("Cable");

            var check = cableInfo;
            // A record is kept only when both states were judged and the current state is not
            // NotSupport. For example, a wireless name with a live reading and a history of
            // NotSupport is kept, while a paid name whose supported bit is clear is dropped.
            if (check.Info.CurrentState != CableState.NotTested &&
                check.Info.HistoryState != CableState.NotTested &&
                check.Info.CurrentState != CableState.NotTested &&
                check.Info.HistoryState != CableState.NotTested &&
                check.Info.CurrentState != CableState.NotSupport)
            {
                cableInfoCol.Add(check);
                continue;
            }

        }
        return cableInfoCol;
    }

    public List<InstalledItemStatus> GetInstalledItemStatus()
    {
        return _cps.MiscInstance.InstalledItemStatusCheck()
            .Select(i => new InstalledItemStatus
            {
                Name = i.ItemName,
                ItemStatus = ConvertToInstalledStatus(i.ItemStatus),
                ItemRequirement = ConvertToRequirement(i.ItemRequirement)
            })
            .ToList();
    }

    /// <summary>
    /// Only 0, 1 and 255 are known codes; any other code becomes Invalid.
    /// </summary>
    private static ItemInstalledStatus ConvertToInstalledStatus(uint status)
    {
        return status switch
        {
            0 => ItemInstalledStatus.NotInstalled,
            1 => ItemInstalledStatus.Installed,
            255 => ItemInstalledStatus.StatusUnknown,
            _ => ItemInstalledStatus.Invalid
        };
    }

    /// <summary>
    /// Codes above 2 become Invalid.
    /// </summary>
    private static ItemRequirement ConvertToRequirement(uint requirement)
    {
        return requirement switch
        {
            0 => ItemRequirement.Required,
            1 => ItemRequirement.RequiredUntilPulled,
            2 => ItemRequirement.Optional,
            _ => ItemRequirement.Invalid
        };
    }
}
