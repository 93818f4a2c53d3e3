/*
 * Turns per-processor PDH counters, per-core frequencies from the IPF client and per-socket SoC
 * power readings into the CPU dynamic and power datatypes. BuildAllPerformanceCounters runs once
 * at startup: it groups the "Processor Information" counter instances by CPU name into
 * _cpuMiscDataMap and takes a first sample on _pcQuery. GetAllCpuDynamicData samples that query on
 * each call and reads every counter back. OnStart_CpuPowerData fills _socPower, which the three
 * power getters enumerate to build one result per socket. Each hardware read goes through
 * GetValue, so a failing reading becomes null instead of aborting the item. Until the startup
 * methods run, the map and socket list are empty and the getters return no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public partial class CpuCollector : BaseCollectorPlugin
    {
        /// <summary>
        /// Null until OnStart_CpuPowerData assigns it; while it is null, the getters below
        /// enumerate an empty list and return no items.
        /// </summary>
        private List<ISocPower> _socPower;

        /// <summary>
        /// Lookup table that pairs each reported limit reason with the CorePerfLimitReasons flag
        /// that signals it. GetCpuDynamicPowerData adds every reason whose predicate is true, in
        /// this table's order, so supporting a new reason needs only one more entry here. Example:
        /// if only ThermalStatus and PackageLevelPowerLimitingPL1Status are set, the result is
        /// [ThermalEvent, PackagePl1].
        /// </summary>
        private readonly List<(CpuDynamicPowerData.Types.CorePerfLimitReason, Func<CorePerfLimitReasons, bool> Func)> _cplrEnums = new()
        {
            (CpuDynamicPowerData.Types.CorePerfLimitReason.Prochot, x => x.PochotStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.ThermalEvent, x => x.ThermalStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.PackagePl1, x => x.PackageLevelPowerLimitingPL1Status),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.PackagePl2, x => x.PackageLevelPowerLimitingPL2Status),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.VrthermAlert, x => x.VRThermAlertStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.MaxTurboLimit, x => x.MaxTurboLimitStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.TurboTransitionAttenuation, x => x.TurboTransitionAttenuationStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.Other, x => x.OtherStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.VrthermDesignCurrent, x => x.VRThermDesignCurrentStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.FullyIntegratedVoltageRegulatorThermDesignCurrent, x => x.FullyIntegratedVoltageRegulatorThermDesignCurrentStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.RunningAverageThermalLimit, x => x.RunningAverageThermalLimitStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.ResidencyStateRegulation, x => x.ResidencyStateRegulationStatus),
            (CpuDynamicPowerData.Types.CorePerfLimitReason.TurboVelocityBoost, x => x.TurboVelocityBoostStatus),
        };


        /// <summary>
        /// Startup step for the per-processor counters. It must run before GetAllCpuDynamicData can
        /// return anything, because that method only reads what this step put into _cpuMiscDataMap.
        /// </summary>
        private void OnStart_CpuDynamicData()
        {
            BuildAllPerformanceCounters();
            _ = _ipfClient;
        }

        /// <summary>
        /// Creates one ProcessorMisc with eleven counters for each accepted PDH instance, grouped
        /// under one CpuMisc per CPU name, then takes a first sample. Instance names are split on
        /// the comma into a CPU part and a processor part. Traced: "0,3" becomes Cpu_0 / Processor3
        /// / index 3, "0,_Total" is dropped, "_Total,_Total" becomes Cpu_total / Processor_Total /
        /// index -1, and "_Total" alone becomes Cpu_total / Processor / index -1. The final sleep
        /// blocks the calling thread for FirstSampleTime milliseconds.
        /// </summary>
        private void BuildAllPerformanceCounters()
        {
            // local function used to filter out unwanted instances
            static bool IsInt(string str)
            {
                // Uses uint parsing, so negative numbers and non-numeric parts such as "_Total"
                // are rejected.
                return uint.TryParse(str, out _);
            }

            // maps a DeviceID of Win32_Processor (e.g. "CPU0") to the item name (e.g. "Cpu_0")
            static string ToCpuName(string id)
            {
                // Null or empty IDs map to an empty string, which can never equal a cpuName
                // because those always start with "Cpu_". The replace ignores case, so "cpu1" also
                // becomes "Cpu_1".
                return string.IsNullOrEmpty(id) ? string.Empty : id.Replace("CPU", "Cpu_", StringComparison.OrdinalIgnoreCase);
            }

            const string categoryName = "Processor Information";
            // The order here fixes each counter's position in ProcessorMisc.Counters. It must stay
            // in step with the C1TimeCounterIndex..ProcessorPerformanceCounterIndex constants that
            // GetAllCpuDynamicData uses to read the values back.
            string[] counterNames =
            [
                "% C1 Time",
                "% C2 Time",
                "% C3 Time",
                "% Idle Time",
                "% Processor Time",
                "Parking Status",
                "Clock Interrupts/sec",
                "% Interrupt Time",
                "% Processor Utility",
                "% Performance Limit",
                "% Processor Performance"
            ];

            // Reuses an existing query. Opening one is outside any try, so a failure here leaves
            // this method and is logged by the startup loop in InitializeOnStartOnce.
            _pcQuery = _pcQuery ?? PdhQuery.OpenQuery(null, IntPtr.Zero);
            // The Win32_Processor objects are used only for the clock-speed lookup below and the
            // diagnostic log on failure; they are disposed when the method returns.
            using var objs = new SmarterWmiHelper2(@"root\cimv2", "Win32_Processor").Get();


            // Stays null when enumerating instances throws, and the check below turns that into an
            // early return.
            string[] instNames = null!;
            try
            {
                instNames = _pcQuery.GetInstanceNames(categoryName);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to get instance names of perf counters");

                // Clearing the query makes GetAllCpuDynamicData skip sampling through its
                // null-conditional call.
                _pcQuery = null;

                try
                {
                    // Writes the processors' WMI DeviceIDs to the debug log alongside the
                    // enumeration error.
                    _log.Debug($"DeviceID of processors from WMI Win32_Processor: {string.Join(", ", objs.Select(obj => obj.GetValueOrDefault<string>("DeviceID")))}");
                }
                catch (Exception ex1)
                {
                    _log.Error(ex1, "failed to query DeviceIDs from WMI Win32_Processor");
                }
            }

            // With no instances, _cpuMiscDataMap stays empty and GetAllCpuDynamicData returns an
            // empty dictionary.
            if (instNames == null)
            {
                return;
            }

            foreach (string instName in instNames)
            {
                var splitNames = instName.Split(',');
                var firstName = splitNames.FirstOrDefault();
                // Keeps only instances whose CPU part is an unsigned integer or exactly "_Total".
                if (firstName == null ||
                    (!IsInt(firstName) && firstName != "_Total"))
                {
                    continue;
                }

                var secondName = splitNames.ElementAtOrDefault(1);
                // Drops per-CPU totals such as "0,_Total". The system-wide "_Total" instances pass
                // because their first part is not numeric.
                if (IsInt(firstName) && secondName == "_Total")
                {
                    continue;
                }

                // Lower-casing and trimming underscores gives "0" -> "Cpu_0" and "_Total" ->
                // "_total" -> "Cpu_total", matching the Cpu_N item names.
                string cpuName = "Cpu_" + firstName.ToLower().TrimStart('_');
                // A missing processor part is null and concatenates as empty, so "_Total" alone
                // gives "Processor".
                string processorName = "Processor" + secondName;
                // -1 marks a non-numeric or missing processor part. Such entries sort first and
                // never receive an IPF frequency.
                int processorIndex = (int.TryParse(secondName, out var idx)) ? idx : -1;
                // The first instance seen for a CPU name creates its CpuMisc; later instances of
                // the same CPU only append processors. The clock speed comes from the
                // Win32_Processor whose DeviceID maps to this name, and is null when none does, as
                // for Cpu_total.
                if (!_cpuMiscDataMap.TryGetValue(cpuName, out var cpu))
                {
                    // PDH performance counters' instance string is not in the form of DeviceID of Win32_Processor
                    // e.g. "Cpu_0" vs "CPU0"
                    var clockSpeed = objs.FirstOrDefault(obj =>
                            ToCpuName(obj.GetValueOrDefault<string>("DeviceID")) == cpuName)
                        ?.GetValueOrDefault<uint>("CurrentClockSpeed");

                    // -1 for "_Total". GetAllCpuDynamicData attaches IPF frequencies only to the
                    // CPU whose index is 0.
                    int cpuIndex = (int.TryParse(firstName, out var idx1)) ? idx1 : -1;
                    // exemple: ProcessorMisc Name = "Processor0" ProcessorIndex = 0, Counters = array[11]
                    // 0 C1 ,1 C2 ,2 C3 ,3 Idle ,4 Time ,5 ParkingStatus ,6 InterruptsPerSec ,7 InterruptTime ,8 Utilitty ,9 PerformanceLimit ,10 ProcessorPerformance
                    _cpuMiscDataMap[cpuName] = cpu = new(cpuIndex, clockSpeed, []);
                }

                // A counter that fails to create is stored as null rather than skipped. Each array
                // therefore keeps all eleven positions and the index constants still line up, and
                // ReadCounterValue reads a null counter as null.
                cpu.Processors.Add(new(processorName, processorIndex, counterNames.Select(counterName =>
                {
                    try
                    {
                        return _pcQuery.CreateCounter(categoryName, counterName, instName);
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex, "failed to create performance counter");
                        return null!;
                    }

                }).ToArray()));
            }

            foreach (var (_, cpu) in _cpuMiscDataMap)
            {
                // Orders processors by numeric index, e.g. Processor_Total (-1), Processor0,
                // Processor1, so the output order does not depend on the order in which PDH listed
                // the instances.
                cpu.Processors.Sort((a, b) => a.ProcessorIndex - b.ProcessorIndex);
            }

            // If the first sample throws, the sleep is skipped as well. Errors here are only
            // logged, so startup continues.
            try
            {
                // pre-read all data
                _pcQuery.CollectData();

                // collecting all the time-proportion data requires to wait a little bit
                Thread.Sleep(FirstSampleTime);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to collect initial data for performance counters");
            }
        }

        /// <summary>
        /// 
        /// The rules of item names for CPU collector plugin is Cpu_0 Cpu_1... and Cpu_all indicating Item name for all Cpu info.
        /// 
        /// Return a <a href="https://www.w3schools.com/cs/cs_dictionary.php">Dictionary</a> whose key is the name of the item e.g. Cpu_0,
        /// and value is <see cref="CpuDynamicData"/>
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, CpuDynamicData> GetAllCpuDynamicData()
        {
            // Builds "Platform.CPU.Performance.Core", the IPF path of the per-core array.
            string coresCounterPath = string.Join(".", IpfCpuPerfDomain, "Core");
            // Frequencies indexed by core position. The whole array is null when there is no IPF
            // client or GetArray returns null, and a single element is null when its Frequency
            // property is missing.
            var freqArray = _ipfClient?.GetArray(coresCounterPath, true, _log)?.Select(element =>
            {
                return element.GetProperty("Frequency", true, _log)?.AsType<uint>(true, _log);
            }).ToArray();

            // Pre-read the time proportion PDH counters
            try
            {
                // Takes one sample per call. The counter values read below come from this sample,
                // so rate-type counters cover the time since the previous call or since the
                // startup sample.
                _pcQuery?.CollectData();
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to collect data for performance counters");
            }

            // Builds one CpuDynamicData per CPU name, including Cpu_total when that instance
            // exists. A processor gets a frequency only when its CPU index is 0 and its own index
            // is inside freqArray. With 8 entries, Processor3 gets freqArray[3] and
            // Processor_Total (-1) gets null; with freqArray null, the range test is false and the
            // lookup itself yields null.
            return _cpuMiscDataMap.ToDictionary(kvp => kvp.Key, kvp => new CpuDynamicData
            {
                CurrentClockSpeedMHz = kvp.Value.CurrentClockSpeed,
                Processors = { kvp.Value.Processors.Select(p => new ProcessorPerformance
                {
                    Name = p.Name,
                    PercentC1Time = ReadCounterValue<ulong>(p.Counters[C1TimeCounterIndex]),
                    PercentC2Time = ReadCounterValue<ulong>(p.Counters[C2TimeCounterIndex]),
                    PercentC3Time = ReadCounterValue<ulong>(p.Counters[C3TimeCounterIndex]),
                    PercentIdleTime = ReadCounterValue<ulong>(p.Counters[IdleTimeCounterIndex]),
                    PercentProcessorTime = ReadCounterValue<ulong>(p.Counters[ProcessorTimeCounterIndex]),
                    CurrentClockSpeedMHz = (kvp.Value.CpuIndex != 0 ||
                        p.ProcessorIndex < 0 || p.ProcessorIndex >= freqArray?.Length) ? null : freqArray?[p.ProcessorIndex],
                    CoreParking = ReadCounterValue<ulong>(p.Counters[CoreParkingCounterIndex]),
                    PercentInterruptsPerSecond = ReadCounterValue<ulong>(p.Counters[InterruptsPerSecondCounterIndex]),
                    PercentInterruptTime = ReadCounterValue<ulong>(p.Counters[InterruptTimeCounterIndex]),
                    PercentUtilization = ReadCounterValue<ulong>(p.Counters[UtilizationCounterIndex]),
                    PercentPerformanceLimit = ReadCounterValue<ulong>(p.Counters[PerformanceLimitCounterIndex]),
                    PercentProcessorPerformance = ReadCounterValue<ulong>(p.Counters[ProcessorPerformanceCounterIndex])
                })}
            });
        }

        /// <summary>
        /// Reads a per-processor counter as ulong and returns null when the counter is null
        /// (creation failed) or the read throws, so one bad counter blanks only its own field. It
        /// overloads the PerfCounterIndex version by parameter type.
        /// </summary>
        ulong? ReadCounterValue<T>(IPdhCounter? counter) where T : struct
        {
            try
            {
                return counter?.ReadValue<ulong>();
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to read data from counter");
                return null;
            }
        }




        private void OnStart_CpuPowerData(ICommonPlatformServices? cps)
        {
            // The socket list is read once here; later calls reuse it, so sockets are not
            // re-enumerated on each collection.
            _socPower = cps.EnumerateSocPowers(SupportedDataRetrievalInterface.ByPriority);
        }


        /// <summary>
        /// Collects cpu power/performance information.
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public IEnumerable<(ItemId ItemId, CpuDynamicPowerData Data)> GetCpuDynamicPowerData(ItemId itemId)
        {
            // Item IDs are "Cpu_" plus the socket Id, e.g. Cpu_0. A specific ID keeps only its
            // socket, and IsAll keeps every socket. ToList runs all reads immediately. Each
            // reading goes through GetValue, so an unsupported one leaves its field null while the
            // socket is still returned. Several readings are divided by 1000 as floats, e.g. a raw
            // 28000 becomes 28.0.
            return (_socPower ?? new List<ISocPower>()).Select(socket => (new ItemId($"Cpu_{(socket.Id)}"), socket))
                .Where(socket => itemId.IsAll || itemId == socket.Item1)
                .Select(socket =>
                {
                    var value = new CpuDynamicPowerData();

                    // socket.socket is the inferred tuple element name for the ISocPower, so it is
                    // the same value as socket.Item2.
                    var cplr = GetValue(() => socket.socket.GetCorePerfLimitReasons());
                    // A failed read leaves CorePerfLimitReasons empty rather than null.
                    if (cplr.HasValue)
                    {
                        value.CorePerfLimitReasons.AddRange(_cplrEnums.Where(i => i.Func(cplr.Value)).Select(i => i.Item1));
                    }
                    value.PackagePowerLimit1 =
                        GetValue(() => socket.Item2.GetPL1Limit()) is { } pl1 ? (float)pl1 / 1000 : null;
                    value.PackagePowerLimit2 =
                        GetValue(() => socket.Item2.GetPL2Limit()) is { } pl2 ? (float)pl2 / 1000 : null;
                    value.PackagePowerLimit1Enabled =
                        GetValue(() => socket.Item2.PL1Enable());
                    value.PackagePowerLimit2Enabled =
                        GetValue(() => socket.Item2.PL2Enable());
                    value.PlatformPower =
                        GetValue(() => socket.Item2.GetPlatform()) is { } platform ? (float)platform / 1000 : null;
                    value.PackagePower =
                        GetValue(() => socket.Item2.GetPsys()) is { } psys ? (float)psys / 1000 : null;
                    value.IACorePower =
                        GetValue(() => socket.Item2.GetIA()) is { } ia ? (float)ia / 1000 : null;
                    value.GTCorePower =
                        GetValue(() => socket.Item2.IntegratedGfx()) is { } gfx ? (float)gfx / 1000 : null;

                    // GetCState always returns an object; its fields are null when the SoC states
                    // cannot be read.
                    value.CState = GetCState(socket.Item2);

                    value.MinimumPackagePowerLevel1 =
                        GetValue(() => socket.Item2.GetMinimumPackagePowerLevel1());
                    value.MaximumPackagePowerLevel1 =
                        GetValue(() => socket.Item2.GetMaximumPackagePowerLevel1());
                    value.ConfigurableTdpLevel1 =
                        GetValue(() => socket.Item2.GetConfigurableTdpLevel1());
                    // The ratio is cast to uint without scaling, unlike the power values above.
                    value.TdpRatioLevel1InMHz =
                        GetValue(() => socket.Item2.GetTdpRatioLevel1()) is { } ratio1 ? (uint)ratio1 : null;
                    value.MinimumPackagePowerLevel2 =
                        GetValue(() => socket.Item2.GetMinimumPackagePowerLevel2());
                    value.MaximumPackagePowerLevel2 =
                        GetValue(() => socket.Item2.GetMaximumPackagePowerLevel2());
                    value.ConfigurableTdpLevel2 =
                        GetValue(() => socket.Item2.GetConfigurableTdpLevel2());
                    value.TdpRatioLevel2InMHz =
                        GetValue(() => socket.Item2.GetTdpRatioLevel2()) is { } ratio2 ? (uint)ratio2 : null;

                    return (socket.Item1, value);
                }).ToList();



        }

        /// <summary>
        /// Collects the most important cpu power information.
        /// </summary>
        public IEnumerable<(ItemId ItemId, CpuDynamicPowerDataLite Data)> GetCpuDynamicPowerDataLite(ItemId itemId)
        {
            // Uses the same selection and Cpu_N naming as GetCpuDynamicPowerData, but reads only
            // PL1.
            return (_socPower ?? new List<ISocPower>()).Select(socket => (new ItemId($"Cpu_{(socket.Id)}"), socket))
                .Where(socket => itemId.IsAll || itemId == socket.Item1)
                .Select(socket =>
                {
                    var value = new CpuDynamicPowerDataLite();

                    value.PackagePowerLimit1 =
                        GetValue(() => socket.Item2.GetPL1Limit()) is { } pl1 ? (float)pl1 / 1000 : null;

                    return (socket.Item1, value);
                }).ToList();
        }

        /// <summary>
        /// Collects the static cpu power limits.
        /// </summary>
        public IEnumerable<(ItemId ItemId, CpuStaticPowerData Data)> GetCpuStaticPowerData(ItemId itemId)
        {
            return (_socPower ?? new List<ISocPower>()).Select(socket => (new ItemId($"Cpu_{(socket.Id)}"), socket))
                .Where(socket => itemId.IsAll || itemId == socket.Item1)
                .Select(socket =>
                {
                    // Reads PL1, PL2 and their enables explicitly through the CpuMmio interface,
                    // while PL4 uses its default getter. The explicit <float> picks the struct
                    // overload of GetValue. The division sits inside the lambda, so a throwing
                    // read and a null limit both give null.
                    var value = new CpuStaticPowerData
                    {
                        PackagePowerLimit1 = GetValue<float>(() =>
                            socket.Item2.GetPL1LimitByInterface(RAPLInterface.CpuMmio) is { } pl1 ? (float)pl1 / 1000 : null),
                        PackagePowerLimit2 = GetValue<float>(() =>
                            socket.Item2.GetPL2LimitByInterface(RAPLInterface.CpuMmio) is { } pl2 ? (float)pl2 / 1000 : null),
                        PackagePowerLimit4 = GetValue<float>(() =>
                            socket.Item2.GetPL4Limit() is { } pl4 ? (float)pl4 / 1000 : null),
                        PackagePowerLimit1Enabled = GetValue(() => socket.Item2.GetPL1EnableByInterface(RAPLInterface.CpuMmio)),
                        PackagePowerLimit2Enabled = GetValue(() => socket.Item2.GetPL2EnableByInterface(RAPLInterface.CpuMmio)),
                    };

                    return (socket.Item1, value);
                }).ToList();
        }

        /// <summary>
        /// Only the GetSocStates call is wrapped in GetValue. When it fails, states is null and
        /// every value in the returned CState is null, though the sub-objects are still created.
        /// The individual state getters below run outside GetValue, so an exception from one of
        /// them leaves this method.
        /// </summary>
        private CState GetCState(ISocPower soc)
        {
            ISocStates? states = null;
            states = GetValue(() => soc.GetSocStates());

            var cstate = new CState();
            cstate.BlockCategory = new BlockCategory()
            {
                Hysteresis = states?.GetPackageCstateBlockCategoryHysteresis(),
                IpBusy = states?.GetPackageCstateBlockCategoryIpBusy(),
                Latency = states?.GetPackageCstateBlockCategoryLatency(),
                Timer = states?.GetPackageCstateBlockCategoryTimer(),
            };
            cstate.BlockedResidency = new BlockedResidency()
            {
                Pc6 = states?.GetPackageCstateBlockedPc6Residency(),
                Pc8 = states?.GetPackageCstateBlockedPc8Residency(),
                Pc10 = states?.GetPackageCstateBlockedPc10Residency()
            };
            cstate.Residency = new Residency()
            {
                C2 = states?.GetPackageCstateC2Residency(),
                C3 = states?.GetPackageCstateC3Residency(),
                C6 = states?.GetPackageCstateC6Residency(),
                C8 = states?.GetPackageCstateC8Residency(),
                C10 = states?.GetPackageCstateC10Residency()
            };
            cstate.DeviceBlockCause = new DeviceBlockCause()
            {
                Core = states?.GetPackageCstateDeviceBlockCauseCore(),
                Memory = states?.GetPackageCstateDeviceBlockCauseMemory(),
                Pch = states?.GetPackageCstateDeviceBlockCausePch(),
                Peg = states?.GetPackageCstateDeviceBlockCausePeg(),
                Punit = states?.GetPackageCstateDeviceBlockCausePunit(),
                Unknown = states?.GetPackageCstateDeviceBlockCauseUnknown()
            };
            cstate.LlcFlushedResidency = states?.GetPackageCstateLlcFlushedResidency();
            cstate.LatencyTolerance = new LatencyTolerance()
            {
                Display = states?.GetPackageCstateLtrValuesDisplay(),
                Pch = states?.GetPackageCstateLtrValuesPch(),
                Pcie = states?.GetPackageCstateLtrValuesPcie(),
            };
            cstate.WakeSource = new WakeSource()
            {
                Core = states?.GetPackageCstateWakeCore(),
                Dfx = states?.GetPackageCstateWakeDfx(),
                Display = states?.GetPackageCstateWakeDisplay(),
                Iop = states?.GetPackageCstateWakeIop(),
                Nonsnoop = states?.GetPackageCstateWakeNonsnoop(),
                PegDmi = states?.GetPackageCstateWakePegDmi(),
                Ring = states?.GetPackageCstateWakeRing(),
                RingCf = states?.GetPackageCstateWakeRingCf(),
                Timer = states?.GetPackageCstateWakeTimer(),
            };
            return cstate;
        }

        /// <summary>
        /// Struct overload: returns the reading, or null after logging when the read throws. A
        /// NotImplementedException is logged at trace level as unsupported; any other exception is
        /// logged at error level with its message.
        /// </summary>
        private T? GetValue<T>(Func<T?> func) where T : struct
        {
            try
            {
                return func();
            }
            catch (NotImplementedException ex)
            {
                _log.Trace($"{func} is not supported by this platform");
            }
            catch (Exception ex)
            {
                _log.Error($"failed to read {func}");
                _log.Error(ex.Message);
            }

            return default;
        }

        /// <summary>
        /// Reference-type overload with the same handling, used for interfaces such as ISocStates;
        /// it returns null on any caught exception.
        /// </summary>
        private T? GetValue<T>(Func<T?> func) where T : class
        {
            try
            {
                return func();
            }
            catch (NotImplementedException ex)
            {
                _log.Trace($"{func} is not supported by this platform");
            }
            catch (Exception ex)
            {
                _log.Error($"failed to read {func}");
                _log.Error(ex.Message);
            }

            return default;
        }
    }
}
