/*
 * Builds one modern standby summary per standby cycle from ETW events delivered by the shared
 * sleep study session. Kernel-Power events 506 and 507 supply the enter and exit reasons, and the
 * exit event also carries durations, residency times and battery capacities. Scenario start and
 * stop times come from Kernel-Power 515 and 516, or on Windows 11 from SleepStudy events 8 and 9.
 * Each event updates fields under one lock. Once both reasons and both scenario times are set,
 * PackAndDeliver derives the duration, residency percentages and drain rate and delivers the
 * event, and the fields are then reset for the next cycle.
 */
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Diagnostics.Tracing;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    /// <summary>
    /// provider to get CS_enter/exit_reason, popper item to be added to cache with <see cref="PackAndDeliver"/> method when all related event arrives
    /// </summary>
    [DefaultProvider]
    internal class ModernStandbyTraceEventProvider : BaseEventNotificationProvider<ModernStandbyTraceEvent>
    {
        /// <summary>
        /// data name of enter/exit reason
        /// </summary>
        private const string ReasonPayloadName = "Reason";

        /// <summary>
        /// default reason aligned with sleep study
        /// </summary>
        private const string CsDefaultReason = "Unknown";

        /// <summary>
        /// value mapping from the sleep study app
        /// </summary>
        private static readonly IReadOnlyDictionary<int, string> CsEnterExitReason = new Dictionary<int, string>()
        {
            { 0, CsDefaultReason },
            { 1, "Power Button" },
            { 2, "Remote Connection" },
            { 3, "SC_MONITORPOWER" },
            { 4, "User Input" },
            { 5, "AC/DC Display Burst" },
            { 6, "User Display Burst" },
            { 7, "PoSetSystemState" },
            { 8, "SetThreadExecutionState" },
            { 9, "Full Wake" },
            { 10, "Session Unlock" },
            { 11, "Screen Off Request" },
            { 12, "Idle Timeout" },
            { 13, "Policy Change" },
            { 14, "Sleep Button" },
            { 15, "Lid" },
            { 16, "Battery Count Change" },
            { 17, "Grace Period" },
            { 18, "Graphics PnP Operation" },
            { 19, "Dynamic Partitioning" },
            { 20, "Sleep, Hibernate, or Shutdown" },
            { 21, "System Idle Timeout" },
            { 22, "Proximity Sensor" },
            { 23, "Thermal Standby" },
            { 24, "Resume PDC" },
            { 25, "Resume from Hibernate" },
            { 26, "Terminal Arrival/Departure" },
            { 27, "PDC Signal" },
            { 28, "AC/DC Display Burst Suppressed" },
            { 29, "Transition to System Sleep State S4/S5" },
            { 30, "Winrt" },
            { 31, "Input Keyboard" },
            { 32, "Input Mouse" },
            { 33, "Input Touchpad" },
            { 34, "Input Pen" },
            { 35, "Input Accelerometer" },
            { 36, "Input Hid Device" },
            { 37, "Input User Present" },
            { 38, "Input Session Switch" },
            { 39, "Input Initialization" },
            { 40, "PDC Signal: Windows Mobile Power Notification" },
            { 41, "PDC Signal: Windows Mobile Shell" },
            { 42, "PDC Signal: Hey Cortana" },
            { 43, "PDC Signal: Holographic Shell" },
            { 44, "PDC Signal: Windows Biometric Framework Fingerprint" },
            { 45, "Directed DRIPS: Device-S4" },
            { 46, "Monitor Dim" },
            { 47, "Builtin Panel" },
            { 48, "Display Required Undim" },
            { 49, "Battery Count Change Suppressed" },
            { 50, "Transition From Sleep" },
            { 51, "Terminal Initialization" },
            { 52, "PDC Signal: Sensor - Human Presence Detected" },
            { 53, "Battery PreCritical" },
            { 54, "Input Touch" },
        };

        // locks
        private object _lock = new();

        // data item we'd like to parse from ETW events
        private DateTime _sessionStartTime;

        /// <summary>
        /// Timestamp of the 507 exit event; it stays at the default value until that event arrives.
        /// </summary>
        private DateTime _sessionStopTime;

        /// <summary>
        /// Together with the stop time below this bounds the scenario window; both must be
        /// non-default before a cycle is packed.
        /// </summary>
        private DateTime _scenarioStartTime;

        private DateTime _scenarioStopTime;

        /// <summary>
        /// Reported sleep length; under 10 minutes it is used directly as the standby duration.
        /// </summary>
        private TimeSpan _sleepDuration;

        /// <summary>
        /// Subtracted from the scenario window when the sleep duration is 10 minutes or more.
        /// </summary>
        private TimeSpan _screenOffDuration;

        /// <summary>
        /// This and the hardware residency below are divided by the standby duration to give
        /// percentages.
        /// </summary>
        private TimeSpan _dripsResidencyTime;

        private TimeSpan _hwDripsResidencyTime;

        /// <summary>
        /// Null means the reason has not yet been received in the current cycle, and the pack check
        /// relies on this.
        /// </summary>
        private string _enterReason;

        private string _exitReason;

        /// <summary>
        /// Capacity drop over the sleep, or zero when capacity did not fall.
        /// </summary>
        private uint _energyChange;

        private long _scenarioInstanceIdV2;

        private readonly IDtpLog _log = Shared.Log;

        /// <summary>
        /// Maps numeric reason text through the table: "15" gives "Lid". Non-numeric text maps to
        /// -1 and, like any number missing from the table such as "99", yields "Unknown".
        /// </summary>
        private string GetReason(string reasonId)
        {
            return CsEnterExitReason.TryGetValue(int.TryParse(reasonId, out var reasonNumber) ? reasonNumber : -1, out var reasonName) ? reasonName : CsDefaultReason;
        }

        /// <summary>
        /// used to reset parameter for each piece of standby event, under lock protection
        /// </summary>
        private void ResetAttributes()
        {
            // Default times and zero spans return every field to its initial state, so the
            // scenario-time half of the pack check stays false until new scenario events arrive.
            this._sessionStartTime = default(DateTime);
            this._sessionStopTime = default(DateTime);
            this._scenarioStartTime = default(DateTime);
            this._scenarioStopTime = default(DateTime);
            this._sleepDuration = TimeSpan.Zero;
            this._screenOffDuration = TimeSpan.Zero;
            this._dripsResidencyTime = TimeSpan.Zero;
            this._hwDripsResidencyTime = TimeSpan.Zero;
            // Reasons are reset to null, so the non-null part of the pack check waits for the
            // next enter and exit reason events before the next delivery.
            this._enterReason = null;
            this._exitReason = null;
            this._energyChange = 0u;
            this._scenarioInstanceIdV2 = 0L;
        }

        /// <summary>
        /// event parser for Kernel-Power.506, for enter reason
        /// </summary>
        /// <param name="data"></param>
        private void CsEnterReasonEventParser(TraceEvent data)
        {
            // The formatted payload text is preferred; if it is null or blank, the raw value is
            // converted to text and looked up in the reason table.
            this._enterReason = data.PayloadStringByName("Reason", null);
            if (string.IsNullOrWhiteSpace(this._enterReason))
            {
                this._enterReason = this.GetReason(data.PayloadByName("Reason").ToString());
            }

            this._log.Debug($"Get CSEnterReason event, reason when entering => {this._enterReason}, keyword => 0x{data.Keywords:X}");
        }

        /// <summary>
        /// event parser for Kernel-Power.507, for exit reason
        /// </summary>
        /// <param name="data"></param>
        private void CsExitReasonEventParser(TraceEvent data)
        {
            // Only the exit parser records a session time. The start time is set by the caller,
            // from the 506 timestamp before Windows 11 or from SleepStudy event 8 on Windows 11.
            this._sessionStopTime = data.TimeStamp;
            this._exitReason = data.PayloadStringByName("Reason", null);
            if (string.IsNullOrWhiteSpace(this._exitReason))
            {
                this._exitReason = this.GetReason(data.PayloadByName("Reason").ToString());
            }

            this._log.Debug($"Get CSExitReason event, reason when exiting => {this._exitReason}, keyword => 0x{data.Keywords:X}");
            // Missing or unreadable payloads come back as 0 and so become TimeSpan.Zero.
            this._sleepDuration = UsToTimeSpan(data.GetPayloadOrDefaultByName<long>("SleepDurationInUs", null));
            this._screenOffDuration = UsToTimeSpan(data.GetPayloadOrDefaultByName<long>("ScreenOffDurationInUs", null));
            this._dripsResidencyTime = UsToTimeSpan(data.GetPayloadOrDefaultByName<long>("DripsResidencyInUs", null));
            this._hwDripsResidencyTime = UsToTimeSpan(data.GetPayloadOrDefaultByName<long>("HwDripsResidencyInUs", null));
            int capacityAtStart = data.GetPayloadOrDefaultByName<int>("SleepEnergyCapacityAtStart", null);
            int capacityAtEnd = data.GetPayloadOrDefaultByName<int>("SleepEnergyCapacityAtEnd", null);
            // Only a drop counts: a start of 50000 and an end of 49200 give 800, while an end at
            // or above the start gives 0, so the unsigned cast never sees a negative value.
            this._energyChange = (uint)((capacityAtStart > capacityAtEnd) ? (capacityAtStart - capacityAtEnd) : 0);
            this._scenarioInstanceIdV2 = data.GetPayloadOrDefaultByName<long>("ScenarioInstanceIdV2", null);
            // One microsecond is ten 100-nanosecond ticks, so 1,500,000 µs becomes 15,000,000
            // ticks, which is 1.5 seconds.
            static TimeSpan UsToTimeSpan(long us)
            {
                return new TimeSpan(us * 10);
            }
        }

        /// <summary>
        /// all 4 events are ready to be packed for modern standby data, then deliver it to standby provider
        /// </summary>
        private void PackAndDeliver()
        {
            _log.Debug("PackAndDeliver - all modern standby events are ready.");
            _log.Trace($"\t _sessionStartTime => {_sessionStartTime}");
            _log.Trace($"\t _sessionStopTime => {_sessionStopTime}");
            _log.Trace($"\t _scenarioStartTime => {_scenarioStartTime}");
            _log.Trace($"\t _scenarioStopTime => {_scenarioStopTime}");
            _log.Trace($"\t _screenOffDuration => {_screenOffDuration.TotalSeconds}");
            _log.Trace($"\t _dripsResidencyTime => {_dripsResidencyTime.TotalSeconds}");
            _log.Trace($"\t _hwDripsResidencyTime => {_hwDripsResidencyTime.TotalSeconds}");
            // Short sleeps use the reported duration; otherwise the scenario window minus
            // screen-off time is used. A 5-minute sleep gives 5 minutes. A 2-hour sleep with
            // scenario times of 10:00 and 12:00 and 30 minutes of screen-off gives 1.5 hours.
            var modernStandbyTime = _sleepDuration.TotalMinutes < 10 ? _sleepDuration : _scenarioStopTime.Subtract(_scenarioStartTime).Subtract(_screenOffDuration);
            uint dripsResidency = 0, hwDripsResidency = 0, sleepDrainRate = 0;
            // A zero or negative duration leaves all three derived values at 0 and avoids dividing
            // by zero or by a negative number.
            if (modernStandbyTime > TimeSpan.Zero)
            {
                // Residency is a truncated percentage: 54 minutes of DRIPS in a 60-minute standby
                // gives 90.
                dripsResidency = (uint)(100 * _dripsResidencyTime.TotalMilliseconds / modernStandbyTime.TotalMilliseconds);
                hwDripsResidency = (uint)(100 * _hwDripsResidencyTime.TotalMilliseconds / modernStandbyTime.TotalMilliseconds);
                // The capacity drop is scaled to one hour: 800 over 1.5 hours (5,400,000 ms) gives
                // 800 × 3,600,000 / 5,400,000 ≈ 533.3, which rounds to 533.
                sleepDrainRate = (uint)Math.Round(_energyChange * 3600.0 * 1000 / modernStandbyTime.TotalMilliseconds);
            }
            else
            {
                // A negative computed duration is clamped here, so the delivered duration is never
                // below zero.
                modernStandbyTime = TimeSpan.Zero;
            }

            // Session times are converted to UTC before they are stored in the event.
            var @event = new ModernStandbyTraceEvent(startTime: _sessionStartTime.ToUniversalTime(),
                                                         stopTime: _sessionStopTime.ToUniversalTime(),
                                                   enterReason: _enterReason,
                                                    exitReason: _exitReason,
                                                    duration: modernStandbyTime,
                                                    swDrips: dripsResidency,
                                                    hwDrips: hwDripsResidency,
                                                    scenarioInstanceIdV2: _scenarioInstanceIdV2,
                                                    energyChangeRate: sleepDrainRate);
            this._log.Debug($"ModernStandbyData got:\n{@event}");
            DeliverEvent(@event);
        }

        /// <summary>
        /// Entry point for the shared session. The Windows 11 flag picks which set of scenario
        /// events to track, and both paths share the same fields and lock.
        /// </summary>
        private void OnTraceEvent(TraceEvent eventData, bool isWin11)
        {
            if (isWin11)
            {
                this.OnTraceEventWindowsEleven(eventData);
                return;
            }

            // Before Windows 11 only Kernel-Power events are used; any other event, and null, is
            // ignored.
            if (eventData is null || eventData.ProviderName != "Microsoft-Windows-Kernel-Power")
            {
                return;
            }

            // The lock keeps each event's field updates, the completeness check and the
            // pack-and-reset together, so a delivered event never mixes values written partway
            // through an update.
            lock (_lock)
            {
                if (eventData.ID == (TraceEventID)506)
                {
                    CsEnterReasonEventParser(eventData);
                    // On this path event 506 marks the session start; on Windows 11 the start
                    // comes from SleepStudy event 8 instead.
                    _sessionStartTime = eventData.TimeStamp;
                }
                else if (eventData.ID == (TraceEventID)507)
                {
                    CsExitReasonEventParser(eventData);
                }
                else if (eventData.ID == (TraceEventID)515)
                {
                    // The four events can arrive in any order, and whichever one completes the set
                    // triggers delivery.
                    _scenarioStartTime = eventData.TimeStamp;
                    _log.Debug("Get SpmScenarioStart event, Timestamp: " + _scenarioStartTime.ToLongDateString() + ":" + _scenarioStartTime.ToLongTimeString());
                }
                else if (eventData.ID == (TraceEventID)516)
                {
                    _scenarioStopTime = eventData.TimeStamp;
                    _log.Debug("Get SpmScenarioStop event, Timestamp: " + _scenarioStopTime.ToLongDateString() + ":" + _scenarioStopTime.ToLongTimeString());
                }

                // Delivery needs both scenario times set. Parsing the payloads with null does not
                // prevent this; reasons are null until the 506 and 507 events of the current
                // cycle arrive.
                if (_enterReason != null && _exitReason != null && _scenarioStartTime != default(DateTime) && _scenarioStopTime != default(DateTime))
                {
                    // Packing must run before the reset, because PackAndDeliver reads the fields
                    // that the reset clears.
                    PackAndDeliver();
                    this.ResetAttributes();
                }
            }
        }

        /// <summary>
        /// Reasons still come from Kernel-Power 506 and 507, but scenario start and stop come from
        /// SleepStudy events 8 and 9. Each branch also checks the provider name, so an ID is
        /// matched only for its own provider.
        /// </summary>
        private void OnTraceEventWindowsEleven(TraceEvent eventData)
        {
            if (eventData is null || (eventData.ProviderName != "Microsoft-Windows-Kernel-Power" && eventData.ProviderName != "Microsoft-Windows-SleepStudy"))
            {
                return;
            }

            lock (_lock)
            {
                if (eventData.ID == (TraceEventID)506 && eventData.ProviderName == "Microsoft-Windows-Kernel-Power")
                {
                    CsEnterReasonEventParser(eventData);
                }
                else if (eventData.ID == (TraceEventID)507 && eventData.ProviderName == "Microsoft-Windows-Kernel-Power")
                {
                    CsExitReasonEventParser(eventData);
                }
                else if (eventData.ID == (TraceEventID)8 && eventData.ProviderName == "Microsoft-Windows-SleepStudy")
                {
                    try
                    {
                        // The start is read from the CurrentSystemTime payload as a Windows file
                        // time and stored as both the session start and the scenario start.
                        _sessionStartTime = _scenarioStartTime = DateTime.FromFileTime(eventData.GetPayloadOrDefaultByName<long>("CurrentSystemTime"));
                        _log.Debug($"{nameof(OnTraceEventWindowsEleven)} - Get ScenarioStartTime event, Timestamp: {_sessionStartTime.ToLongDateString()}:{_sessionStartTime.ToLongTimeString()}");
                    }
                    catch (Exception e)
                    {
                        // DateTime.FromFileTime throws for negative or out-of-range values; the
                        // error is logged and both start times keep their previous values.
                        _log.Error($"Error when parsing FileTime to DateTime").Debug(e);
                    }
                }
                else if (eventData.ID == (TraceEventID)9 && eventData.ProviderName == "Microsoft-Windows-SleepStudy")
                {
                    // The stop time uses the event's own timestamp rather than a payload.
                    _scenarioStopTime = eventData.TimeStamp;
                    _log.Debug($"{nameof(OnTraceEventWindowsEleven)} - Get ScenarioStopTime event, Timestamp: {_scenarioStopTime.ToLongDateString()}:{_scenarioStopTime.ToLongTimeString()}");
                }

                if (_enterReason != null && _exitReason != null && _scenarioStartTime != default(DateTime) && _scenarioStopTime != default(DateTime))
                {
                    PackAndDeliver();
                    this.ResetAttributes();
                }
            }
        }

        /// <summary>
        /// start the ETW session for Win10
        /// </summary>
        public override void Activate()
        {
            // Subscribes to the shared session instead of opening a session of its own; Deactivate
            // passes the same method to unsubscribe.
            SleepStudySharedSession.Instance.Subscribe(OnTraceEvent);
        }

        /// <summary>
        /// stop the ETW session for Win10
        /// </summary>
        public override void Deactivate()
        {
            SleepStudySharedSession.Instance.Unsubscribe(OnTraceEvent);
        }
    }

    public static class ModernStandbyTraceEventProviderExtensions
    {

        /// <summary>
        /// get the value of payload by name, return default value on exception
        /// </summary>
        /// <typeparam name="TResult">payload type</typeparam>
        /// <param name="data">the target <see cref="TraceEvent"/></param>
        /// <param name="name">name of the payload</param>
        /// <param name="log">(optional) <see cref="IDtpLog"/> used for debugging</param>
        /// <returns>the output value or default value of output type</returns>
        public static TResult GetPayloadOrDefaultByName<TResult>(this TraceEvent data, string name, IDtpLog? log = null)
        {
            // The cast unboxes the payload object, so a type mismatch throws InvalidCastException
            // and a null payload for a value type throws NullReferenceException; both are caught
            // below.
            try
            {
                return (TResult)data.PayloadByName(name);
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    // Errors are logged only when a log is passed; callers in this class pass
                    // null, so failures show up only as the default value.
                    log.Debug(ex, "Throw when requesting for \"" + name + "\"");
                }

                // The default is 0 for the numeric types used here and null for strings.
                return default(TResult);
            }
        }
    }
}
