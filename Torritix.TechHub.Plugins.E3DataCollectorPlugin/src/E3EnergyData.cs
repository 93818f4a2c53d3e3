/*
 * Maps one row of the powercfg SRUM CSV for CsvHelper; property names match the CSV headers.
 * ServiceTag is optional because it is absent from the input and is filled in before writing.
 * TimeStamp accepts three layouts that differ only in the separator between date and time. The
 * energy columns stay strings, so their text is written out unchanged.
 */
using System;
using CsvHelper.Configuration.Attributes;

namespace Torritix.TechHub.Plugins
{
    internal class E3EnergyData
    {
        [Optional]
        public string ServiceTag { get; set; }
        public string AppId { get; set; }
        public string UserId { get; set; }
        [Format("yyyy-MM-dd:HH:mm:ss.ffff", "yyyy-MM-ddTHH:mm:ss.ffff", "yyyy-MM-dd HH:mm:ss.ffff")]
        public DateTime TimeStamp { get; set; }
        public bool OnBattery { get; set; }
        public bool ScreenOn { get; set; }
        public bool BatterySaverActive { get; set; }
        public bool LowPowerEpochActive { get; set; }
        public bool Foreground { get; set; }
        public string InteractivityState { get; set; }
        public bool Container { get; set; }
        public bool Committed { get; set; }
        public ulong TimeInMSec { get; set; }
        public string MeasuredBitmap { get; set; }
        public string EnergyLoss { get; set; }
        public string CPUEnergyConsumption { get; set; }
        public string SocEnergyConsumption { get; set; }
        public string DisplayEnergyConsumption { get; set; }
        public string DiskEnergyConsumption { get; set; }
        public string NetworkEnergyConsumption { get; set; }
        public string MBBEnergyConsumption { get; set; }
        public string OtherEnergyConsumption { get; set; }
        public string EmiEnergyConsumption { get; set; }
        public string CPUEnergyConsumptionWorkOnBehalf { get; set; }
        public string CPUEnergyConsumptionAttributed { get; set; }
        public string TotalEnergyConsumption { get; set; }
        public E3EnergyData() { }
    }
}
