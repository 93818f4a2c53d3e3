/*
 * Wraps a raw TraceEvent in a BaseEvent. It copies the provider name, event name, ID and a
 * timestamp, and turns the whole TraceEvent into a read-only dictionary by serializing it to JSON
 * and reading the JSON back. GetPayloadProperty then looks values up by key in that dictionary.
 * The Windows 11 flag is stored as given, so callers can tell which provider setup produced the
 * event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Diagnostics.Tracing;
using Newtonsoft.Json;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Events
{
    public class SleepStudyEvent : BaseEvent
    {
        private const string EventGuid = "b0527fd4-26ed-4ce0-b7e9-96d43f910c8c";

        /// <summary>
        /// Declared with new, so it hides any inherited member of that name. The values are the ETW
        /// event IDs that SleepStudySharedSession enables: 8/9 and 515/516 are the scenario
        /// start/stop pairs, and 506/507 are the enter/exit pair.
        /// </summary>
        public new enum TarceEventId : ushort
        {
            ScenarioStartReason = 8,
            ScenarioStopReason = 9,

            CSEnterReason = 506,
            CSExitReason = 507,

            SpmScenarioStart = 515,
            SpmScenarioStop = 516
        }

        public const string KernelPowerProvider = "Microsoft-Windows-Kernel-Power";
        public const string SleepStudyProvider = "Microsoft-Windows-SleepStudy";

        public TarceEventId TraceEventId { get; init; }

        // In win10, EventArgs.TimeStamp, i.e. the property `TimeStamp` of base class(TraceEvent), is always the
        // receiving time. To align with `TriggeredTime` in C# objects created by `WindowsEventLogEventProvider`, we use
        // the overridden timestamp.
        public DateTime Timestamp { get; init; }

        public string ProviderName { get; init; }

        public string EventName { get; init; }

        public IReadOnlyDictionary<string, object> PlayloadProperties { get; init; }

        public bool IsWindows11 { get; init; }

        internal SleepStudyEvent(TraceEvent @event, bool isWin11, DateTime overriddenTimestamp = default) : base(nameof(SleepStudyEvent),
            "Sleep Study Event", new Guid(EventGuid))
        {
            var jsonString = JsonConvert.SerializeObject(@event);

            OccurrenceTime = DateTime.UtcNow;

            ProviderName = @event.ProviderName;
            EventName = @event.EventName;
            // The cast does no range check; an ID outside the enum keeps its numeric value, for
            // example (TarceEventId)42.
            TraceEventId = (TarceEventId)@event.ID;
            IsWindows11 = isWin11;
            Timestamp = overriddenTimestamp == default ? @event.TimeStamp : overriddenTimestamp;

            // Keys are the JSON property names Newtonsoft emits for the TraceEvent, and the values
            // are whatever objects Newtonsoft creates when it reads JSON into object.
            PlayloadProperties = JsonConvert.DeserializeObject<IReadOnlyDictionary<string, object>>(jsonString);
        }

        public object GetPayloadProperty(string name)
        {
            // Returns null for an absent key instead of throwing.
            return PlayloadProperties.GetValueOrDefault(name);
        }
    }
}
