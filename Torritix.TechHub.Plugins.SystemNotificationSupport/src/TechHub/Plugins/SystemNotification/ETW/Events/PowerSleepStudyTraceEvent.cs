/*
 * Packages one sleep-study top-offender record as an event, passing a fixed name, description and
 * GUID to BaseEvent. Only code in the same assembly can create one, because the constructor is
 * internal.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Events
{
    public class PowerSleepStudyTraceEvent : BaseEvent
    {
        public TopOffender Offender { get; }

        /// <summary>
        /// ActiveTimeInHundredNs is in 100 ns ticks and SegmentDurationInUs in microseconds;
        /// 10,000,000 ticks and 1,000,000 us are both one second.
        /// </summary>
        public record TopOffender
        {
            public string Name;
            public DateTime EventTime;
            public int Type;
            public long ActiveTimeInHundredNs;
            public long SegmentDurationInUs;
            public long CsSessionId;

            /// <summary>
            /// The two durations use different units: a 30-second segment gives SegmentDurationInUs
            /// 30,000,000, and an offender active for 3 seconds gives ActiveTimeInHundredNs
            /// 30,000,000 too.
            /// </summary>
            public TopOffender(string name, DateTime eventTime, int type, long activeTimeInHundredNs,
                long segmentDurationInUs, long csSessionId)
            {
                Name = name;
                EventTime = eventTime;
                Type = type;
                ActiveTimeInHundredNs = activeTimeInHundredNs;
                SegmentDurationInUs = segmentDurationInUs;
                CsSessionId = csSessionId;
            }
        }

        internal PowerSleepStudyTraceEvent(TopOffender offender)
            : base(nameof(PowerSleepStudyTraceEvent),
                  "PowerSleepStudy Trace Event",
                  new Guid("5562e8d0-5268-476b-baa7-f998da4356e4"))
        {
            // OccurrenceTime is set to the UTC time this object is built, so it can differ from
            // Offender.EventTime.
            OccurrenceTime = DateTime.UtcNow;
            Offender = offender;
        }
    }
}
