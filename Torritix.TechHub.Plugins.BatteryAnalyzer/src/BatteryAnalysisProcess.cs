/*
 * Turns a time-ordered stream of battery samples into per-mode statistics for dwell, charge and
 * discharge, plus counts and distributions of discharge sessions. Each call to Process checks one
 * sample and records its charging mode as the current state. It then uses the When helpers, which
 * compare the current state with the previous one, to credit elapsed time to the previous mode and
 * to open, count or close sessions. ExitDischarging closes a discharge session from the shared
 * CurrentRsoc and StartDischargeRsocLevel fields. FinalProcess runs after the stream and reports
 * how many samples were rejected.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Samples must arrive in time order, because elapsed time and session boundaries both come
    /// from comparing each sample with the one before it.
    /// </summary>
    internal class BatteryAnalysisProcess : AnalysisProcess<BatteryDynamicData>
    {
        private const BatteryDynamicData.Types.ChargingModes DischargingState = BatteryDynamicData.Types.ChargingModes.Discharging;
        /// <summary>
        /// The idle state used throughout this class is the Dwell charging mode.
        /// </summary>
        private const BatteryDynamicData.Types.ChargingModes IdleState = BatteryDynamicData.Types.ChargingModes.Dwell;
        private const BatteryDynamicData.Types.ChargingModes ChargingState = BatteryDynamicData.Types.ChargingModes.Charging;
        private readonly IDtpLog _log;
        private readonly ItemId _itemId;

        /// <summary>
        /// Holds the charge percentage of the latest valid sample, which ExitDischarging reads as
        /// the session's end level.
        /// </summary>
        [Trace] private Traceable<int?> CurrentRsoc = new Traceable<int?>(null);
        /// <summary>
        /// Set only when a discharge session starts and kept across samples until the session
        /// closes; it is not cleared on exit, so the next session start overwrites it.
        /// </summary>
        [Trace] private Traceable<int?> StartDischargeRsocLevel = new Traceable<int?>(null);

        [Trace, Target(null, null)] private Traceable<int?> CycleCount = new Traceable<int?>(null);

        [Trace, Target(null, "DwellData")] private StatisticsSummary DwellTimeInMinutes = new StatisticsSummary();
        [Trace, Target(null, "DwellData")] private StatisticsAverage DwellRSOCLevelAverage = new StatisticsAverage();
        [Trace, Target(null, "DwellData")] private Statistics DwellTemperaturInKelvin = new Statistics(false, true, true);

        [Trace, Target(null, "ChargeData")] private StatisticsSummary ChargeTimeInMinutes = new StatisticsSummary();
        [Trace, Target(null, "ChargeData")] private Statistics ChargeCurrent = new Statistics(false, true, true);
        [Trace, Target(null, "ChargeData")] private Statistics ChargeVoltage = new Statistics(false, true, true);
        [Trace, Target(null, "ChargeData")] private Statistics ChargePowerWhenRSOCGreaterThan60 = new Statistics(false, true, true);
        [Trace, Target(null, "ChargeData")] private Statistics ChargePowerWhenRSOCLessThanOrEqualTo60 = new Statistics(false, true, true);
        [Trace, Target(null, "ChargeData")] private Statistics ChargeTemperaturInKelvin = new Statistics(false, true, true);

        [Trace, Target(null, "ChargeData")] private StatisticsCount PartialChargeSessionNumber = new StatisticsCount();
        [Trace, Target(null, "ChargeData")] private StatisticsCount FullChargeSessionNumber = new StatisticsCount();

        /// <summary>
        /// These three session-level statistics carry no Target attribute; only the range fields
        /// handed to them in the constructor do.
        /// </summary>
        [Trace] private Statistics DischargeDepth = new Statistics(false, false, false);
        [Trace] private Statistics DischargeStartRsoc = new Statistics(false, false, false);
        [Trace] private Statistics DischargeEndRsoc = new Statistics(false, false, false);
        [Trace, Target(null, "DischargeData")] private StatisticsSummary DischargeTimeInMinutes = new StatisticsSummary();
        [Trace, Target(null, "DischargeData")] private Statistics DischargeCurrent = new Statistics(false, true, true);
        [Trace, Target(null, "DischargeData")] private Statistics DischargeVoltage = new Statistics(false, true, true);
        [Trace, Target(null, "DischargeData")] private Statistics DischargePower = new Statistics(false, true, true);
        [Trace, Target(null, "DischargeData")] private Statistics DischargeTemperaturInKelvin = new Statistics(false, true, true);

        /// <summary>
        /// Each range field is passed to DischargeDepth, DischargeStartRsoc or DischargeEndRsoc in
        /// the constructor.
        /// </summary>
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSessionGt80 = new OccurrenceDistributionRange(new RangeLeft(80, null));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSession60to80 = new OccurrenceDistributionRange(new RangeLeft(60, 80));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSession40to60 = new OccurrenceDistributionRange(new RangeLeft(40, 60));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSession20to40 = new OccurrenceDistributionRange(new RangeLeft(20, 40));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSession10to20 = new OccurrenceDistributionRange(new RangeLeft(10, 20));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSession5to10 = new OccurrenceDistributionRange(new RangeLeft(5, 10));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeDepthSessionLe5 = new OccurrenceDistributionRange(new RangeLeft(null, 5));

        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionGt94 = new OccurrenceDistributionRange(new RangeLeft(94, null));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionGt70to94 = new OccurrenceDistributionRange(new RangeLeft(70, 94));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionGt50to70 = new OccurrenceDistributionRange(new RangeLeft(50, 70));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionGt30to50 = new OccurrenceDistributionRange(new RangeLeft(30, 50));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionGt10to30 = new OccurrenceDistributionRange(new RangeLeft(10, 30));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeStartLevelSessionLe10 = new OccurrenceDistributionRange(new RangeLeft(null, 10));

        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeEndLevelSession10to15 = new OccurrenceDistributionRange(new RangeRight(10, 15));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeEndLevelSession5to10 = new OccurrenceDistributionRange(new RangeRight(5, 10));
        [Target(null, "DischargeData")] private OccurrenceDistributionRange DischargeEndLevelSessionLt5 = new OccurrenceDistributionRange(new RangeRight(null, 5));

        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentageGe60 = new PercentageDistributionRange(new RangeRight(60, null));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage50to60 = new PercentageDistributionRange(new RangeRight(50, 60));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage40to50 = new PercentageDistributionRange(new RangeRight(40, 50));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage30to40 = new PercentageDistributionRange(new RangeRight(30, 40));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage25to30 = new PercentageDistributionRange(new RangeRight(25, 30));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage20to25 = new PercentageDistributionRange(new RangeRight(20, 25));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage15to20 = new PercentageDistributionRange(new RangeRight(15, 20));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage10to15 = new PercentageDistributionRange(new RangeRight(10, 15));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentage5to10 = new PercentageDistributionRange(new RangeRight(5, 10));
        [Target(null, "DischargeData")] private PercentageDistributionRange DischargePowerPercentageLt5 = new PercentageDistributionRange(new RangeRight(null, 5));

        /// <summary>
        /// Counts both samples with an unrecognised charging mode and samples missing a
        /// measurement.
        /// </summary>
        private int _invalidDataCount = 0;
        /// <summary>
        /// The default value means no valid sample has been seen yet, so the first sample adds zero
        /// elapsed time.
        /// </summary>
        private DateTimeOffset _lastTime = new DateTimeOffset();

        public BatteryAnalysisProcess(ItemId item, IDtpLog log) : base(item, log)
        {
            _itemId = item;
            _log = log;
            // Each range group is handed to the statistic whose values it buckets.
            DischargePower.AddDistributionRange(
                    DischargePowerPercentageGe60,
                    DischargePowerPercentage50to60,
                    DischargePowerPercentage40to50,
                    DischargePowerPercentage30to40,
                    DischargePowerPercentage25to30,
                    DischargePowerPercentage20to25,
                    DischargePowerPercentage15to20,
                    DischargePowerPercentage10to15,
                    DischargePowerPercentage5to10,
                    DischargePowerPercentageLt5
                );
            DischargeEndRsoc.AddDistributionRange(
                DischargeEndLevelSession10to15,
                DischargeEndLevelSession5to10,
                DischargeEndLevelSessionLt5
            );
            DischargeStartRsoc.AddDistributionRange(
                DischargeStartLevelSessionGt94,
                DischargeStartLevelSessionGt70to94,
                DischargeStartLevelSessionGt50to70,
                DischargeStartLevelSessionGt30to50,
                DischargeStartLevelSessionGt10to30,
                DischargeStartLevelSessionLe10
            );
            DischargeDepth.AddDistributionRange(
                DischargeDepthSessionGt80,
                DischargeDepthSession60to80,
                DischargeDepthSession40to60,
                DischargeDepthSession20to40,
                DischargeDepthSession10to20,
                DischargeDepthSession5to10,
                DischargeDepthSessionLe5
            );
        }

        public override void FinalProcess()
        {
            // Nothing is logged when every sample was valid; otherwise a single error carries the
            // total.
            if (_invalidDataCount > 0)
                _log.Error($"{_itemId}: {_invalidDataCount} invalid sample(s) - missing some fields");
        }

        public override void Process(DateTimeOffset time, BatteryDynamicData data)
        {
            // Rejected samples return before _lastTime is updated, so the next valid sample's
            // elapsed time also covers the span of the rejected ones.
            if (data.ChargingMode != ChargingState &&
                data.ChargingMode != DischargingState &&
                data.ChargingMode != IdleState)
                {
                    _invalidDataCount++;
                    return;
                }

            if (!data.CurrentInmA.HasValue || !data.CurrentChargePercentage.HasValue ||
                !data.VoltageInmV.HasValue || !data.TemperatureInKelvin.HasValue)
            {
                _invalidDataCount++;
                return;
            }

            // Minutes since the previous valid sample. For example, samples at 10:00 and 10:05
            // give 5.0, and the first sample gives 0.
            var timeDiff = (float)((_lastTime == default ? TimeSpan.Zero : time - _lastTime).TotalMinutes);
            // SetState must run before the When checks below, which compare this sample's state
            // with the one recorded for the previous sample.
            SetState(data.ChargingMode);
            CurrentRsoc.Value = data.CurrentChargePercentage;
            // Current in mA times voltage in mV, divided by 1,000,000, gives watts. For example,
            // 2,000 mA at 12,000 mV gives 24,000,000 / 1,000,000 = 24 W.
            var power = data.CurrentInmA!.Value * (float)data.VoltageInmV!.Value / 1_000_000f;

            // The latest sample's cycle count replaces the previous one, including a null.
            CycleCount.Value = data.CycleCount;

            // Elapsed time is credited to the mode of the previous sample, because the battery was
            // in that mode during the interval that ends now.
            When
                .LastStateIs(IdleState)
                .Do(() =>
                {
                    DwellTimeInMinutes.Add(timeDiff);
                });

            When
                .LastStateIs(ChargingState)
                .Do(() =>
                {
                    ChargeTimeInMinutes.Add(timeDiff);
                });

            When
                .LastStateIs(DischargingState)
                .Do(() =>
                {
                    DischargeTimeInMinutes.Add(timeDiff);
                });

            When
                .StateIs(IdleState)
                .Do(() =>
                {
                    // Moving straight from charging to idle counts as a full charge session.
                    When
                        .LastStateIs(ChargingState)
                        .Do(() => FullChargeSessionNumber.Add());
                    // Dwell level and temperature are sampled once for every idle sample.
                    DwellRSOCLevelAverage.Add(CurrentRsoc.Value);
                    DwellTemperaturInKelvin.Add(data.TemperatureInKelvin);
                });

            When
                .StateIs(ChargingState)
                .Do(() =>
                {
                    // Converts mA to A and mV to V. Both values were checked for null above.
                    ChargeCurrent.Add(data.CurrentInmA / 1000f);
                    ChargeVoltage.Add(data.VoltageInmV / 1000f);
                    // Charge power is split by the current charge level. A level of exactly 60
                    // goes to the lower bucket, and 61 goes to the upper one.
                    When.LessThanOrEqualTo(CurrentRsoc.Value, 60)
                        .Do(() => ChargePowerWhenRSOCLessThanOrEqualTo60.Add(power))
                        .Otherwise
                        .Do(() => ChargePowerWhenRSOCGreaterThan60.Add(power));

                    ChargeTemperaturInKelvin.Add(data.TemperatureInKelvin);
                });

            When
                .StateIs(DischargingState)
                .Do(() =>
                {
                    // Moving straight from charging to discharging counts as a partial charge
                    // session.
                    When
                        .LastStateIs(ChargingState)
                        .Do(() => PartialChargeSessionNumber.Add());
                    // The first discharging sample after any other state opens a session and
                    // records its start level.
                    When
                        .LastStateIsNot(DischargingState)
                        .Do(() =>
                        {
                            StartDischargeRsocLevel.Value = CurrentRsoc.Value;
                            DischargeStartRsoc.Add(StartDischargeRsocLevel.Value);
                        });
                    DischargeCurrent.Add(data.CurrentInmA.Value / 1000f);
                    DischargeVoltage.Add(data.VoltageInmV.Value / 1000f);
                    DischargePower.Add(power);

                    DischargeTemperaturInKelvin.Add(data.TemperatureInKelvin);
                    // If the stream ends while the battery is still discharging, the open session
                    // is closed here using this sample's level; otherwise it would never be
                    // recorded.
                    When
                        .IsLastData
                        .Do(ExitDischarging);
                })
                .Otherwise
                .Do(() =>
                {
                    // The first sample after a discharge closes the session. CurrentRsoc already
                    // holds this new sample's level, so that level becomes the session's end
                    // level.
                    When
                        .LastStateIs(DischargingState)
                        .Do(ExitDischarging);
                });

            // Updated only for samples that passed both checks.
            _lastTime = time;
        }

        private void ExitDischarging()
        {
            // Without a current level, no end level or depth is recorded.
            When.IsNotNull(CurrentRsoc.Value).Do(() =>
            {
                DischargeEndRsoc.Add(CurrentRsoc.Value);
                When.IsNotNull(StartDischargeRsocLevel.Value).Do(() =>
                {
                    // For example, a start of 90 and an end of 25 give a depth of 65.
                    var dischargeDepth = StartDischargeRsocLevel.Value - CurrentRsoc.Value;
                    // A negative depth, such as a start of 40 and an end of 45, is dropped, but
                    // the end level above has already been recorded.
                    When
                        .GreaterThanOrEqualTo(dischargeDepth, 0f)
                        .Do(() => DischargeDepth.Add(dischargeDepth));
                });
            });
        }
    }
}
