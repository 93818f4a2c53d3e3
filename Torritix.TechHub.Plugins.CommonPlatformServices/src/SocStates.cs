/*
 * Caches one snapshot of package C-state values fetched as JSON from the
 * Platform.SOC.States.CState domain and hands out each value through a locked getter. Refresh asks
 * the inherited GetValueInJson for the domain's token, converts it to a CState object and swaps it
 * in under _lock. Every getter reads one property of the current snapshot under that same lock.
 * Before the first Refresh, the snapshot is an empty CState, so every getter returns null. A
 * failed conversion also makes them return null until a later Refresh succeeds.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// This class will retrieve various SoC states information.
    /// </summary>
    public class SocStates : IpfBase, ISocStates, IRefreshable
    {
        private readonly IIntelIpfClient _ipfClient;
        /// <summary>
        /// Refresh calls this directly, not through ?., so it expects a non-null log whenever it
        /// has an error to report.
        /// </summary>
        private readonly IDtpLog _log;

        /// <summary>
        /// Key passed to GetValueInJson; the error messages in Refresh repeat the same text
        /// literally.
        /// </summary>
        private const string IpfSocStatesDomain = "Platform.SOC.States.CState";

        /// <summary>
        /// Guards _cstate. Refresh is the only method that replaces it, and the getters only read
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Starts as an object whose properties are all null, and is set to null after a failed
        /// conversion, which is why every getter uses ?.
        /// </summary>
        private CState? _cstate = new CState();

        /// <summary>
        /// The IPF client and the log go to the base class, which provides GetValueInJson.
        /// </summary>
        public SocStates(IIntelIpfClient ipfClient, IDtpLog log) : base(ipfClient, log, false)
        {
            _ipfClient = ipfClient;
            _log = log;
        }

        /// <summary>
        /// Returns null both when there is no snapshot and when the snapshot lacks this value, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        public double? GetPackageCstateBlockCategoryHysteresis()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockCategoryHysteresis;
            }
        }

        /// <summary>
        /// The lock is held only for a single property read, so a getter waits at most for the swap
        /// in Refresh, never for the IPF fetch.
        /// </summary>
        public double? GetPackageCstateBlockCategoryIpBusy()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockCategoryIpBusy;
            }
        }

        public double? GetPackageCstateBlockCategoryLatency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockCategoryLatency;
            }
        }

        public double? GetPackageCstateBlockCategoryTimer()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockCategoryTimer;
            }
        }

        /// <summary>
        /// As with every getter here, the value comes from the last snapshot that was stored, not
        /// from a new IPF query.
        /// </summary>
        public double? GetPackageCstateBlockedPc10Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockedPc10Residency;
            }
        }

        public double? GetPackageCstateBlockedPc6Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockedPc6Residency;
            }
        }

        public double? GetPackageCstateBlockedPc8Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateBlockedPc8Residency;
            }
        }

        public double? GetPackageCstateC10Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateC10Residency;
            }
        }

        public double? GetPackageCstateC2Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateC2Residency;
            }
        }

        public double? GetPackageCstateC3Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateC3Residency;
            }
        }

        public double? GetPackageCstateC6Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateC6Residency;
            }
        }

        public double? GetPackageCstateC8Residency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateC8Residency;
            }
        }

        public double? GetPackageCstateDeviceBlockCauseCore()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCauseCore;
            }
        }

        public double? GetPackageCstateDeviceBlockCauseMemory()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCauseMemory;
            }
        }

        public double? GetPackageCstateDeviceBlockCausePch()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCausePch;
            }
        }

        public double? GetPackageCstateDeviceBlockCausePeg()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCausePeg;
            }
        }

        public double? GetPackageCstateDeviceBlockCausePunit()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCausePunit;
            }
        }

        public double? GetPackageCstateDeviceBlockCauseUnknown()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateDeviceBlockCauseUnknown;
            }
        }

        /// <summary>
        /// A getter called while Refresh is running returns either the old snapshot's value or the
        /// new one, never a mix of the two.
        /// </summary>
        public double? GetPackageCstateLlcFlushedResidency()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateLlcFlushedResidency;
            }
        }

        public double? GetPackageCstateLtrValuesDisplay()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateLtrValuesDisplay;
            }
        }

        public double? GetPackageCstateLtrValuesPch()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateLtrValuesPch;
            }
        }

        public double? GetPackageCstateLtrValuesPcie()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateLtrValuesPcie;
            }
        }

        public double? GetPackageCstateWakeCore()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeCore;
            }
        }

        public double? GetPackageCstateWakeDfx()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeDfx;
            }
        }

        public double? GetPackageCstateWakeDisplay()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeDisplay;
            }
        }

        public double? GetPackageCstateWakeIop()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeIop;
            }
        }

        public double? GetPackageCstateWakeNonsnoop()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeNonsnoop;
            }
        }

        public double? GetPackageCstateWakePegDmi()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakePegDmi;
            }
        }

        public double? GetPackageCstateWakeRing()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeRing;
            }
        }

        public double? GetPackageCstateWakeRingCf()
        {
            lock (_lock)
            {
                return _cstate?.PackageCstateWakeRingCf;
            }
        }

        public double? GetPackageCstateWakeTimer()
        {
            lock (_lock)
            {
                // Like the other getters, this returns null after a failed conversion until a
                // later Refresh stores a new snapshot.
                return _cstate?.PackageCstateWakeTimer;
            }
        }



        /// <summary>
        /// Has no return value or exception for callers. Failures show up only in the log and as
        /// null or stale getter results.
        /// </summary>
        public void Refresh()
        {
            // The fetch runs outside the lock, so getters keep serving the previous snapshot while
            // the request is in flight.
            var tok = GetValueInJson(IpfSocStatesDomain);
            // A null token leaves the previous snapshot in place, whereas a conversion failure
            // below clears it.
            if (tok == null)
            {
                _log.Error("Error while fetching IPF response for Platform.SOC.States.CState domain");
                return;
            }

            lock (_lock)
            {
                try
                {
                    // Deserialize the JSON document into the CState class
                    _cstate = tok.ToObject<CState>();
                }
                catch (Exception ex)
                {
                    // Clearing makes getters return null rather than stale values after a response
                    // that could not be converted. The exception is not rethrown; only its message
                    // is logged.
                    _cstate = null;
                    _log.Error($"Error while deserializing IPF response for Platform.SOC.States.CState domain: {ex.Message}");
                }
            }
        }
    }

    /// <summary>
    /// Plain container for one snapshot. Each double? property stays null unless the conversion in
    /// Refresh assigns it a value.
    /// </summary>
    public class CState
    {
        public double? PackageCstateBlockCategoryHysteresis { get; set; }
        public double? PackageCstateBlockCategoryIpBusy { get; set; }
        public double? PackageCstateBlockCategoryLatency { get; set; }
        public double? PackageCstateBlockCategoryTimer { get; set; }
        public double? PackageCstateBlockedPc10Residency { get; set; }
        public double? PackageCstateBlockedPc6Residency { get; set; }
        public double? PackageCstateBlockedPc8Residency { get; set; }
        public double? PackageCstateC10Residency { get; set; }
        public double? PackageCstateC2Residency { get; set; }
        public double? PackageCstateC3Residency { get; set; }
        public double? PackageCstateC6Residency { get; set; }
        public double? PackageCstateC8Residency { get; set; }
        public double? PackageCstateDeviceBlockCauseCore { get; set; }
        public double? PackageCstateDeviceBlockCauseMemory { get; set; }
        public double? PackageCstateDeviceBlockCausePch { get; set; }
        public double? PackageCstateDeviceBlockCausePeg { get; set; }
        public double? PackageCstateDeviceBlockCausePunit { get; set; }
        public double? PackageCstateDeviceBlockCauseUnknown { get; set; }
        public double? PackageCstateLlcFlushedResidency { get; set; }
        public double? PackageCstateLtrValuesDisplay { get; set; }
        public double? PackageCstateLtrValuesPch { get; set; }
        public double? PackageCstateLtrValuesPcie { get; set; }
        public double? PackageCstateWakeCore { get; set; }
        public double? PackageCstateWakeDfx { get; set; }
        public double? PackageCstateWakeDisplay { get; set; }
        public double? PackageCstateWakeIop { get; set; }
        public double? PackageCstateWakeNonsnoop { get; set; }
        public double? PackageCstateWakePegDmi { get; set; }
        public double? PackageCstateWakeRing { get; set; }
        public double? PackageCstateWakeRingCf { get; set; }
        public double? PackageCstateWakeTimer { get; set; }
    }
}
