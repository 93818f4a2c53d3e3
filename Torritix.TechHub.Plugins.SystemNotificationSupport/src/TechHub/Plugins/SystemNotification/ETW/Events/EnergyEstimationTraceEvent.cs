/*
 * Carries one energy-estimation trace record: the application it concerns, the time the record
 * refers to, and six unsigned energy counters, one each for CPU, SoC, display, disk, network and
 * the counter named MbbEnergy.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Events
{
    public class EnergyEstimationTraceEvent : BaseEvent
    {
        public string AppName;
        public DateTime EventTime;
        public ulong CpuEnergy;
        public ulong SocEnergy;
        public ulong DisplayEnergy;
        public ulong DiskEnergy;
        public ulong NetworkEnergy;
        public ulong MbbEnergy;

        /// <summary>
        /// Only code in the same assembly can build this event. The base receives this type's name,
        /// a display title and a fixed GUID for the event kind. OccurrenceTime is stamped with the
        /// UTC time of construction, which is separate from the caller's eventTime.
        /// </summary>
        internal EnergyEstimationTraceEvent(string appName, DateTime eventTime, ulong cpuEnergy, ulong socEnergy,
            ulong displayEnergy, ulong diskEnergy, ulong networkEnergy, ulong mbbEnergy)
            : base(nameof(EnergyEstimationTraceEvent),
                  "Energy Estimation Engine (E3) Trace Event",
                  new Guid("05864432-2355-40f4-8677-0eea5344a174"))
        {
            OccurrenceTime = DateTime.UtcNow;
            AppName = appName;
            EventTime = eventTime;
            CpuEnergy = cpuEnergy;
            SocEnergy = socEnergy;
            DisplayEnergy = displayEnergy;
            DiskEnergy = diskEnergy;
            NetworkEnergy = networkEnergy;
            MbbEnergy = mbbEnergy;
        }
    }
}
