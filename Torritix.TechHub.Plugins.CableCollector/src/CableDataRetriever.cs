/*
 * Works out a state for each cable name from two platform sources: per-test bit arrays from
 * PaidInstance, and one 32-bit wireless flag word read through a DACI call. The supported and
 * blocked arrays are read once in the constructor. Retrieve refreshes the current and history
 * result arrays and the wireless word, so it must run before GetCurrentState or GetHistoryState,
 * or those return NotTested. Both public state methods send the four wireless names to the DACI
 * decoder and every other name to the paid decoder, which finds each name's bit through a fixed
 * name-to-index table.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InstalledItemStatus = Torritix.TechHub.Datatypes.InstalledItemStatus;
namespace Torritix.TechHub.Plugins;


public partial class CableDataRetriever : DebugExProperty, ICableDataRetriever
{
    private readonly ICommonPlatformServices _cps;
    private readonly IDtpLog _log;
    /// <summary>
    /// Wireless flag word from the last Retrieve; it is null before Retrieve runs or after the DACI
    /// call failed.
    /// </summary>
    private uint? _daciWirelessFlags;
    /// <summary>
    /// Bit i says whether the paid test at index i is supported; it is null when PaidInstance was
    /// null at construction.
    /// </summary>
    private readonly BitArray? _paidSupportedFlags;
    private readonly BitArray? _paidBlockedFlags;
    /// <summary>
    /// Current and history result bits, replaced on each Retrieve; a clear bit at a name's index
    /// decodes as Failed.
    /// </summary>
    private BitArray? _paidResultsFlags;
    private BitArray? _paidHistoryResultsFlags;

    /// <summary>
    /// Chooses which result set a state query reads.
    /// </summary>
    private enum ResultSource
    {
        CurrentResult = 1,
        HistoryResult = 2
    }

    /// <summary>
    /// Each value is a bit position in the DACI wireless word, not a mask, because the decoders
    /// cast it to int and pass it to BitArray.Get. ThisFlagIsNotDefined is paired only with the
    /// wireless switch, and that disabled bit is never read.
    /// </summary>
    [Flags]
    private enum WifiStateFlag
    {
        ThisFlagIsNotDefined = -1,
        WirelessSwitchSupported = 00, WirelessLanSupported = 02, BluetoothSupported = 03, WirelessWanSupported = 04,
        WirelessLanInstalled = 08, BluetoothInstalled = 09, WirelessWanInstalled = 10,
        WirelessSwitchOn = 16, WirelessLanDisabled = 17, BluetoothDisabled = 18, WirelessWanDisabled = 19
    }
    /// <summary>
    /// DACI request sent by GetWirelessFlags; cbRes2 of a successful response becomes the wireless
    /// flag word.
    /// </summary>
    private readonly CommonPlatformServices.Utilities.DaCallStandardInterface _wifiControlCommand = new()
    {
        Class = 0x11,
        Selector = 0x0B
    };

    /// <summary>
    /// Bit positions for one wireless name: supported, installed (switch on, for the switch) and
    /// disabled.
    /// </summary>
    private record DaciMasks(CableName Name, WifiStateFlag SupportedMask, WifiStateFlag InstalledMask, WifiStateFlag DisabledMask);

    /// <summary>
    /// Membership in this list decides whether a name is decoded from the DACI word or from the
    /// paid bit arrays.
    /// </summary>
    private readonly IReadOnlyList<DaciMasks> _wifiControlList = new List<DaciMasks>
    {
       new (CableName.WirelessSwitch, WifiStateFlag.WirelessSwitchSupported, WifiStateFlag.WirelessSwitchOn, WifiStateFlag.ThisFlagIsNotDefined),
       new (CableName.WirelessLan, WifiStateFlag.WirelessLanSupported, WifiStateFlag.WirelessLanInstalled, WifiStateFlag.WirelessLanDisabled),
       new (CableName.Bluetooth, WifiStateFlag.BluetoothSupported, WifiStateFlag.BluetoothInstalled, WifiStateFlag.BluetoothDisabled),
       new (CableName.WirelessWan, WifiStateFlag.WirelessWanSupported, WifiStateFlag.WirelessWanInstalled, WifiStateFlag.WirelessWanDisabled),
    };

    /// <summary>
    /// Bit index of each paid-tested name in the supported, blocked and result arrays; a name
    /// missing here reports NotTested.
    /// </summary>
    private readonly IReadOnlyDictionary<CableName, int> _paidCableNameDict = new Dictionary<CableName, int>
    {
        {CableName.AmbientLightSensor ,    0},
        {CableName.BatteryPowerFailure,    1},
        {CableName.CollaborationKit ,      2},
        {CableName.EarbudsConnection,      3},
        {CableName.EsataTransfer,          4},
        {CableName.EthernetConnection ,    5},
        {CableName.HeadphonesConnector,    6},
        {CableName.HotPlugUsb3 ,           8},
        {CableName.KeyboardUnderLight,     9},
        {CableName.PowerConnector,        10},
        {CableName.SensorHubOnA,          11},
        {CableName.SensorHubOnB,          12},
        {CableName.SyncPromotion,         13},
        {CableName.TouchControl ,         14},
        {CableName.TouchscreenEnablePad,  15},
        {CableName.Thunderbolt3,          16},
        {CableName.UsbConnection,         17},
        {CableName.UsbcConnector ,        18},
        {CableName.WlanCable ,            19},
        {CableName.Typec,                 20},
        {CableName.Pcie50,                21},
        {CableName.IrRing,                22},
        {CableName.FpPort,                23},
        {CableName.WebcamBarrel,          24},
        {CableName.CdWriterSupport ,      25},
        {CableName.Microsd,               26},
        {CableName.LightingOverride,      27},
        {CableName.PerformanceButton ,    28},
        {CableName.TouchscreenAttach ,    29},
        {CableName.OpiteLanding,          30},
        {CableName.AcDongle ,             31},
        {CableName.BoxSwitch,             32},
        {CableName.Barcode,               33},
        {CableName.PinEnable,             34},
        {CableName.Sata,                  35},
        {CableName.StorageCap,            36},
        {CableName.Smartcard   ,          37},
        {CableName.FvSb,                  38},

        {CableName.MicBoost,              39},
        {CableName.SpeakerBoost,          40},
        {CableName.TriggerbuttonL,        41},
        {CableName.TriggerbuttonR,        42},
        {CableName.Hapticbutton,          43},
        {CableName.ModulePlatform,        44},
        {CableName.MediumModule,          45}
    };

    public CableDataRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
    {
        _log = log;
        _cps = cps;
        // The null-conditional leaves both arrays null when PaidInstance is null, which turns
        // every paid lookup into NotTested.
        _paidSupportedFlags = _cps.PaidInstance?.GetTestsSupported();
        _paidBlockedFlags = _cps.PaidInstance?.GetTestsBlocked();
    }

    /// <summary>
    /// Returns cbRes2 only when cbRes1 reports NoError; any other code or an exception is logged
    /// and gives null.
    /// </summary>
    private uint? GetWirelessFlags()
    {
        try
        {
            var response = _cps.CallDaci(_wifiControlCommand);
            if (response.cbRes1 == CommonPlatformServices.Utilities.DaciErrorCodeEnum.NoError)
            {
                return response.cbRes2;
            }
            _log.Error("Failure during the collection of Cable information.").Debug("GetWirelessFlags: Call DACI unsuccessful");
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Cable information.").Debug(e, "GetWirelessFlags: Unexpected error:");
        }
        return null;
    }

    /// <summary>
    /// Checks run in a fixed order: unknown name gives NotTested, a clear supported bit gives
    /// NotSupport, a set blocked bit gives Blocked, and a clear result bit gives Failed; anything
    /// else is Passed. For example, index 5 supported and not blocked, with current bit 5 clear,
    /// gives Failed. An index past an array's end throws in BitArray.Get, which is logged and gives
    /// NotTested.
    /// </summary>
    private CableState GetPaidStatus(CableName name, ResultSource source)
    {
        // Local copies, so a concurrent Retrieve cannot swap the arrays between the null check and
        // the reads.
        var resultsFlags = _paidResultsFlags;
        var historyResultsFlags = _paidHistoryResultsFlags;
        // Without every array no state can be judged.
        if (_paidSupportedFlags == null || _paidSupportedFlags == null ||
            _paidBlockedFlags == null || _paidBlockedFlags == null ||
            resultsFlags == null || resultsFlags == null ||
            historyResultsFlags == null || historyResultsFlags == null)
       {
            return CableState.NotTested;
       }

        try
        {
            if (!_paidCableNameDict.TryGetValue(name, out int idx)) 
                //catch any cable names we don't associate with a paid state
            {
                return CableState.NotTested;
            }

            if (!_paidSupportedFlags.Get(idx))
            {
                return CableState.NotSupport;
            }

            if (_paidBlockedFlags.Get(idx))
            {
                return CableState.Blocked;
            }

            // Only the array picked by source is read, though both had to be non-null above.
            if (source == ResultSource.CurrentResult && !resultsFlags.Get(idx))
            {
                return CableState.Failed;
            }

            if (source == ResultSource.HistoryResult && !historyResultsFlags.Get(idx))
            {
                return CableState.Failed;
            }

            return CableState.Passed;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Cable information.").Debug(ex, $"{nameof(GetPaidStatus)}: CableName is {name}, source is {source}");
        }

        return CableState.NotTested;
    }

    /// <summary>
    /// Decodes one wireless name from the cached DACI word. Any name outside the wireless list, or
    /// a missing word, gives NotTested.
    /// </summary>
    private CableState GetDaciStatus(CableName name, ResultSource source)
    {
        var match = _wifiControlList.FirstOrDefault(x=>x.Name == name);
        var wFlags = _daciWirelessFlags; //cache prior to the null check so we use the same value below
        if (match is null || wFlags is null)
        {
            return CableState.NotTested;
        }

        // The DACI word is only a live snapshot, so wireless names never get a history state.
        if (source == ResultSource.HistoryResult)
        {
            return CableState.NotSupport;
        }

        try
        {
            // A BitArray over one int puts bit 0 at the word's least significant bit. For a word
            // of 0x105 (bits 0, 2 and 8 set), WirelessLan is supported and installed with bit 17
            // clear, giving Passed. WirelessSwitch is supported with bit 16 clear, giving
            // Disabled.
            var flags = new BitArray(new[] { (int)wFlags.Value });
            if (!flags.Get((int)match.SupportedMask)) //not supported
            {
                return CableState.NotSupport;
            }

            if (name == CableName.WirelessSwitch)  //this only has supported and installed 
            {
                return flags.Get((int)match.InstalledMask) ? CableState.SwitchOn : CableState.Disabled;
            }

            // A supported radio whose installed bit is clear maps to Failed, and one that is
            // installed maps to Blocked or Passed depending on its disabled bit.
            if (!flags.Get((int)match.InstalledMask))
            {
                return CableState.Failed;
            }

            return flags.Get((int)match.DisabledMask) ? CableState.Blocked : CableState.Passed;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Cable information.").Debug(ex, $"{nameof(GetDaciStatus)}: CableName is {name}, source is {source}");
        }
        return CableState.NotTested;
    }

    /// <summary>
    /// A name in neither the wireless list nor the paid table ends up NotTested.
    /// </summary>
    public CableState GetCurrentState(CableName name)
    {
        if (!_wifiControlList.Any(x=>x.Name == name))
        {
            return GetPaidStatus(name,ResultSource.CurrentResult);
        }
        return GetDaciStatus(name, ResultSource.CurrentResult);
    }

    /// <summary>
    /// Wireless names always come back as NotSupport or NotTested here.
    /// </summary>
    public CableState GetHistoryState(CableName name)
    {
        if (!_wifiControlList.Any(x => x.Name == name))
        {
            return GetPaidStatus(name, ResultSource.HistoryResult);
        }
        return GetDaciStatus(name, ResultSource.HistoryResult);
    }

    /// <summary>
    /// Converts each platform installed-item record into the datatype, translating its numeric
    /// status and requirement codes.
    /// </summary>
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
    /// Only 0, 1 and 255 have their own meanings; any other code becomes Invalid.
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

    /// <summary>
    /// Failures are logged, not thrown. The affected fields stay null, and the matching states
    /// report NotTested until a later Retrieve succeeds.
    /// </summary>
    public void Retrieve()
    {
        if (!RetrievePaidStatus())
        {
            _log.Error("Failure during the collection of Cable information.").Debug("failed to retrieve paid status");
        }

        if (!RetrieveDaciStatus())
        {
            _log.Error("Failure during the collection of Cable information.").Debug("failed to retrieve daci status");
        }

    }


    /// <summary>
    /// True only when both result arrays came back; a null PaidInstance leaves both of them null.
    /// </summary>
    private bool RetrievePaidStatus()
    {
        _paidResultsFlags = _cps.PaidInstance?.GetTestsResults();
        _paidHistoryResultsFlags = _cps.PaidInstance?.GetTestsResultsHistory();
        return _paidResultsFlags != null && _paidHistoryResultsFlags != null;
    }

    private bool RetrieveDaciStatus()
    {
        // A failed or throwing DACI call stores null here, which GetDaciStatus then reports as
        // NotTested.
        _daciWirelessFlags = GetWirelessFlags();
        return _daciWirelessFlags != null;
    }


}
