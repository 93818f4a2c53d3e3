/*
 * Builds one fan's RPM summary from samples that arrive one at a time. The constructor copies the
 * fan's Name and Type into the result, and Process appends each sample's speed to a list. Reading
 * Value turns that list into statistics, a latest reading, a running percentage and a bucketed
 * distribution. The bucket edges depend on whether the chassis is desktop or not. Value rebuilds
 * these fields on every read and returns the same FanAnalysis instance, so samples added by later
 * Process calls show up on the next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using static Torritix.TechHub.Datatypes.SystemInformation.Types;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins;


internal class FanAnalysisProcessor
{
    /// <summary>
    /// Shared result object; Value fills it in place and hands out this same reference on every
    /// read.
    /// </summary>
    private FanAnalysis _result = new();
    /// <summary>
    /// Every processed RPM in the order Process received it; Latest and all percentages are derived
    /// from this list.
    /// </summary>
    private List<int> _allRpms = new();
    private SystemChassisCatalogue _chassis;

    /// <summary>
    /// Only identity fields are taken from data and its speed is not recorded, so the caller must
    /// also pass the same sample to Process.
    /// </summary>
    public FanAnalysisProcessor(FanData data, SystemChassisCatalogue chassis)
    {
        _result.Name = data.Name;
        _result.Type = data.Type;
        _chassis = chassis;
    }

    public void Process(FanData fan)
    {
        // The caller must drop samples without a speed, because a null CurrentSpeedInRPM makes
        // .Value throw InvalidOperationException.
        _allRpms.Add(fan.CurrentSpeedInRPM!.Value);
    }

    public FanAnalysis Value
    {
        get
        {
            // With no samples the result carries only Name and Type, and none of the divisions by
            // the count below can hit zero.
            if (_allRpms.Count == 0)
            {
                return _result;
            }
            _result.FanRPM = NumericalMeasureHelper.ComputeStatistics(_allRpms).ToNumericalStatistics();
            // Holds the last sample given to Process, which follows the caller's enumeration order
            // rather than timestamp order; the list is non-empty here, so LastOrDefault never
            // falls back to its default.
            _result.FanRPM.Latest = _allRpms.LastOrDefault();
            // Share of samples with an RPM above zero, since CountInRangeLeft excludes its lower
            // bound; for example [0, 1200, 6000] gives 100 * 2 / 3 ≈ 66.7.
            _result.FanDutyCyclePercentage = 100f * _allRpms.CountInRangeLeft(0, Int32.MaxValue) / _allRpms.Count;
            // Any chassis other than DesktopCatalogue takes the laptop buckets.
            if (_chassis == SystemChassisCatalogue.DesktopCatalogue)
            {
                // Buckets are open below and closed above, so 6000 lands in Rpm5500To6000 rather
                // than RpmGt6000. Rpm0Percentage counts readings at or below zero, which under the
                // caller's non-negative filter means exactly zero. Rpm4000To5000 spans two other
                // buckets, so these percentages can add up to more than 100.
                _result.DesktopFanRpm = new DesktopFanRpmDistribution
                {
                    RpmGt6000Percentage = 100f * _allRpms.CountInRangeLeft(6000, Int32.MaxValue) / _allRpms.Count,
                    Rpm5500To6000Percentage = 100f * _allRpms.CountInRangeLeft(5500, 6000) / _allRpms.Count,
                    Rpm5000To5500Percentage = 100f * _allRpms.CountInRangeLeft(5000, 5500) / _allRpms.Count,
                    Rpm4500To5000Percentage = 100f * _allRpms.CountInRangeLeft(4500, 5000) / _allRpms.Count,
                    Rpm4000To4500Percentage = 100f * _allRpms.CountInRangeLeft(4000, 4500) / _allRpms.Count,
                    Rpm4000To5000Percentage = 100f * _allRpms.CountInRangeLeft(4000, 5000) / _allRpms.Count,
                    Rpm3500To4000Percentage = 100f * _allRpms.CountInRangeLeft(3500, 4000) / _allRpms.Count,
                    Rpm3100To3500Percentage = 100f * _allRpms.CountInRangeLeft(3100, 3500) / _allRpms.Count,
                    Rpm2700To3100Percentage = 100f * _allRpms.CountInRangeLeft(2700, 3100) / _allRpms.Count,
                    Rpm2300To2700Percentage = 100f * _allRpms.CountInRangeLeft(2300, 2700) / _allRpms.Count,
                    Rpm1900To2300Percentage = 100f * _allRpms.CountInRangeLeft(1900, 2300) / _allRpms.Count,
                    Rpm1600To1900Percentage = 100f * _allRpms.CountInRangeLeft(1600, 1900) / _allRpms.Count,
                    Rpm1300To1600Percentage = 100f * _allRpms.CountInRangeLeft(1300, 1600) / _allRpms.Count,
                    Rpm1100To1300Percentage = 100f * _allRpms.CountInRangeLeft(1100, 1300) / _allRpms.Count,
                    Rpm900To1100Percentage = 100f * _allRpms.CountInRangeLeft(900, 1100) / _allRpms.Count,
                    Rpm500To900Percentage = 100f * _allRpms.CountInRangeLeft(500, 900) / _allRpms.Count,
                    Rpm0To500Percentage = 100f * _allRpms.CountInRangeLeft(0, 500) / _allRpms.Count,
                    Rpm0Percentage = 100f * _allRpms.CountInRangeLeft(Int32.MinValue, 0) / _allRpms.Count
                };
            }
            else
            {
                // Same (lower, upper] rule with higher edges, so 7000 counts in Rpm6200To7000;
                // these buckets do not overlap and together cover every reading once.
                _result.LaptopFanRpm = new LaptopFanRpmDistribution
                {
                    RpmGt7000Percentage = 100f * _allRpms.CountInRangeLeft(7000, Int32.MaxValue) / _allRpms.Count,
                    Rpm6200To7000Percentage = 100f * _allRpms.CountInRangeLeft(6200, 7000) / _allRpms.Count,
                    Rpm5600To6200Percentage = 100f * _allRpms.CountInRangeLeft(5600, 6200) / _allRpms.Count,
                    Rpm5100To5600Percentage = 100f * _allRpms.CountInRangeLeft(5100, 5600) / _allRpms.Count,
                    Rpm4600To5100Percentage = 100f * _allRpms.CountInRangeLeft(4600, 5100) / _allRpms.Count,
                    Rpm4200To4600Percentage = 100f * _allRpms.CountInRangeLeft(4200, 4600) / _allRpms.Count,
                    Rpm3900To4200Percentage = 100f * _allRpms.CountInRangeLeft(3900, 4200) / _allRpms.Count,
                    Rpm3600To3900Percentage = 100f * _allRpms.CountInRangeLeft(3600, 3900) / _allRpms.Count,
                    Rpm3300To3600Percentage = 100f * _allRpms.CountInRangeLeft(3300, 3600) / _allRpms.Count,
                    Rpm3100To3300Percentage = 100f * _allRpms.CountInRangeLeft(3100, 3300) / _allRpms.Count,
                    Rpm2900To3100Percentage = 100f * _allRpms.CountInRangeLeft(2900, 3100) / _allRpms.Count,
                    Rpm2600To2900Percentage = 100f * _allRpms.CountInRangeLeft(2600, 2900) / _allRpms.Count,
                    Rpm2200To2600Percentage = 100f * _allRpms.CountInRangeLeft(2200, 2600) / _allRpms.Count,
                    Rpm1700To2200Percentage = 100f * _allRpms.CountInRangeLeft(1700, 2200) / _allRpms.Count,
                    Rpm1000To1700Percentage = 100f * _allRpms.CountInRangeLeft(1000, 1700) / _allRpms.Count,
                    Rpm0To1000Percentage = 100f * _allRpms.CountInRangeLeft(0, 1000) / _allRpms.Count,
                    Rpm0Percentage = 100f * _allRpms.CountInRangeLeft(Int32.MinValue, 0) / _allRpms.Count
                };
            }
            return _result;
        }
    }
}
