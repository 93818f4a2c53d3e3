/*
 * Holds one standby-session record as read-only properties: start and stop times, enter and exit
 * reason strings, a duration, two drip counters, a scenario instance id and an energy change rate.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Events
{
    public class ModernStandbyTraceEvent : BaseEvent
    {
        public DateTime StartTime { get; }

        public DateTime StopTime { get; }

        public string EnterReason { get; }

        public string ExitReason { get; }

        public TimeSpan Duration { get; }

        public uint SwDrips { get; }

        public uint HwDrips { get; }

        public long ScenarioInstanceIdV2 { get; }

        public uint EnergyChangeRate { get; }

        /// <summary>
        /// Duration is passed in rather than computed as stopTime minus startTime, so these values
        /// are not tied to one another here. OccurrenceTime records when this object was built, not
        /// startTime or stopTime.
        /// </summary>
        internal ModernStandbyTraceEvent(DateTime startTime, DateTime stopTime, string enterReason,
            string exitReason, TimeSpan duration, uint swDrips, uint hwDrips, long scenarioInstanceIdV2, uint energyChangeRate)
            : base(nameof(ModernStandbyTraceEvent),
                  "Modern Standby Trace Event",
                  new Guid("eb2fb717-2fb3-4695-b665-b5ee7d55e9d1"))
        {
            OccurrenceTime = DateTime.UtcNow;
            StartTime = startTime;
            StopTime = stopTime;
            EnterReason = enterReason;
            ExitReason = exitReason;
            Duration = duration;
            SwDrips = swDrips;
            HwDrips = hwDrips;
            ScenarioInstanceIdV2 = scenarioInstanceIdV2;
            EnergyChangeRate = energyChangeRate;
        }
    }
}
