/*
 * Builds statistics over nullable float samples incrementally, writing every step as text to a
 * Trace callback. StatisticsCalculator keeps a count, a running sum, min/max and optionally the
 * raw samples, driven by flags fixed at construction. Add updates these as each sample arrives,
 * and Calculate derives the average and the population standard deviation when a result is read.
 * Each derived class exposes one result through Output; Statistics adds percentage and occurrence
 * distribution bins. Reset clears the accumulators, and the base constructor calls it.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using System;
using System.Collections.Generic;
using System.Text;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    public class StatisticsCalculator : IAnalysisTraceable
    {
        /// <summary>
        /// Defaults to a no-op, so tracing costs nothing until a host assigns a callback through
        /// IAnalysisTraceable.
        /// </summary>
        public virtual Action<string> Trace { get; set; } = (str) => { };

        /// <summary>
        /// Created only when standard deviation is enabled, because only that calculation needs the
        /// individual values. Otherwise it stays null and Add does not store samples.
        /// </summary>
        private List<float> _samples = null;

        protected uint _sampleCount = 0;

        protected float _summation = 0;

        /// <summary>
        /// Replaced with a new object on every Reset.
        /// </summary>
        protected NumericalStatistics _stats = null;

        protected string NullableFloatToString(float? value)
        {
            return value == null ? "N/A" : value.ToString();
        }

        /// <summary>
        /// Touches only the base accumulators. The flags, and any distribution bins held by
        /// Statistics, keep their settings and counts.
        /// </summary>
        public void Reset()
        {
            _sampleCount = 0;
            _summation = 0;
            _samples?.Clear();
            _stats = new NumericalStatistics();
        }

        public void Add(float? nullableValue = null, bool when = true)
        {
            // A sample is skipped when its condition is false or its value is null. Neither case
            // changes the count, so the average's denominator only counts real values.
            if (when == false)
            {
                Trace($"sample {NullableFloatToString(nullableValue)} is not counted in false condition");
                return;
            }

            if (nullableValue == null)
            {
                Trace($"sample N/A is not counted");
                return;
            }

            var value = (float)nullableValue;

            _sampleCount++;
            Trace($"sample count is increased: {_sampleCount}");

            if (_samples != null)
            {
                _samples.Add(value);
                Trace($"sample {value} is stored");
            }

            // The sum is also kept for average and standard deviation, because the average is sum
            // / count.
            if (_summarize || _average || _stdDev)
            {
                var summationOld = _summation;
                _summation += value;
                Trace($"sample {value} is added to summery: {summationOld} + {value} = {_summation}");
            }

            if (_range)
            {
                // The null checks make the first counted sample both the maximum and the minimum.
                // For samples 3 then 1: after 3, max = min = 3; after 1, min becomes 1 and max
                // stays 3.
                if (_stats.Maximum == null || value > _stats.Maximum)
                {
                    Trace($"sample {value} becomes new maximum: {NullableFloatToString(_stats.Maximum)} -> {value}");
                    _stats.Maximum = value;
                }
                if (_stats.Minimum == null || value < _stats.Minimum)
                {
                    Trace($"sample {value} becomes new minimum: {NullableFloatToString(_stats.Minimum)} -> {value}");
                    _stats.Minimum = value;
                }
            }
            
        }

        /// <summary>
        /// Recomputes the derived values on every call, since the Output getters call it each time.
        /// With zero samples, Average and StandardDeviation are left as they are.
        /// </summary>
        protected void Calculate()
        {
            // Standard deviation also triggers this branch, because the loop below reads
            // _stats.Average.Value.
            if (_average || _stdDev)
            {
                if (_sampleCount > 0)
                {
                    _stats.Average = _summation / _sampleCount;
                    Trace($"average: {_summation} / {_sampleCount} = {_stats.Average}");
                }
                else
                {
                    Trace($"average is N/A because no any sample was counted");
                }
            }

            if (_stdDev)
            {
                if (_sampleCount > 0)
                {
                    // This is the population standard deviation, dividing by n. For samples 2 and
                    // 4, the average is 3, the squared differences sum to 1+1=2, and sqrt(2/2) =
                    // 1.
                    float diffSquareSum = 0;
                    StringBuilder equation = new StringBuilder();
                    _samples.ForEach((v) =>
                    {
                        var diff = v - _stats.Average.Value;

                        diffSquareSum += diff * diff;

                        equation.Append($"{(equation.Length > 0 ? "+" : "")}({v}-{_stats.Average})^2");
                    });

                    _stats.StandardDeviation = (float)Math.Sqrt(diffSquareSum / _sampleCount);
                    Trace($"standard deviation: (({equation})/{_sampleCount})^0.5 = {_stats.StandardDeviation}");
                }
                else
                {
                    Trace($"standard deviation is N/A because no any sample was counted");
                }
            }
        }

        /// <summary>
        /// Protected, so a calculator is only built through one of the subclasses below.
        /// </summary>
        protected StatisticsCalculator(bool enableSum = false,
                                       bool enableAvg = false,
                                       bool enableRange = false,
                                       bool enableStdDev = false)
        {
            _summarize = enableSum;
            _average = enableAvg;
            _range = enableRange;
            _stdDev = enableStdDev;

            // The list is created before Reset, so Reset clears it rather than replacing it.
            _samples = _stdDev ? new List<float>() : null;

            Reset();
        }

        private bool _summarize = false;

        private bool _average = false;

        private bool _stdDev = false;

        private bool _range = false;

        /// <summary>
        /// Hooks around each analysis iteration. They do nothing here and can be overridden.
        /// </summary>
        public virtual void BeforeAnalysisIteration()
        {
        }

        public virtual void AfterAnalysisIteration()
        {
        }
    }

    /// <summary>
    /// Full statistics result. The sum flag is always off, but the sum is still kept whenever the
    /// average or standard deviation is enabled.
    /// </summary>
    public class Statistics : StatisticsCalculator, IAnalysisTarget
    {
        public object? Output
        {
            get
            {
                Calculate();
                return _stats;
            }
        }

        /// <summary>
        /// Reading this runs Calculate through Output.
        /// </summary>
        public NumericalStatistics TypedResult =>  (NumericalStatistics)Output;

        public Statistics(bool enableAvg = false,
                          bool enableRange = false,
                          bool enableStdDev = false)
            : base(false, enableAvg, enableRange, enableStdDev)
        {
        }

        /// <summary>
        /// Bins must be added before the first counted sample, or an exception is thrown.
        /// Occurrence counts are reset to 0 on entry.
        /// </summary>
        public void AddDistributionRange(params OccurrenceDistributionRange[] odrs)
        {
            if (_sampleCount > 0)
            {
                throw new DtpException(AddRangeError);
            }
            foreach(var odr in odrs)
            {
                odr.OccurrenceNumber = 0;
            }
            _odrList.AddRange(odrs);
        }

        public void AddDistributionRange(IEnumerable<OccurrenceDistributionRange> list)
        {
            if (_sampleCount > 0)
            {
                throw new DtpException(AddRangeError);
            }

            foreach(var item in list)
            {
                item.OccurrenceNumber = 0;
            }

            _odrList.AddRange(list);
        }

        /// <summary>
        /// Unlike the occurrence overloads, these do not reset the existing Count of the bins
        /// passed in.
        /// </summary>
        public void AddDistributionRange(params PercentageDistributionRange[] pdrs)
        {
            if (_sampleCount > 0)
            {
                throw new DtpException(AddRangeError);
            }

            _pdrList.AddRange(pdrs);
        }

        public void AddDistributionRange(IEnumerable<PercentageDistributionRange> list)
        {
            if (_sampleCount > 0)
            {
                throw new DtpException(AddRangeError);
            }

            _pdrList.AddRange(list);
        }

        /// <summary>
        /// Hides the base Add, so the bins are updated only when the call is made through a
        /// Statistics-typed reference. Skipped samples return here silently, without the base
        /// class's trace messages.
        /// </summary>
        public new void Add(float? value = null, bool when = true)
        {
            if (when == false || value == null)
            {
                return;
            }

            // The base Add runs first, so _sampleCount already includes this sample when the
            // percentages below use it as the denominator.
            base.Add(value, true);

            _pdrList.ForEach((bin) =>
            {
                if (bin.Range.IsInRange(value))
                {
                    bin.Count++;
                    string scope = bin.Range.GetInequation();
                    Trace($"sample {value} falls in range {{{scope}}}");
                    Trace($"in range {{{scope}}}: sample count = {bin.Count}, percentage {bin.Count} / {_sampleCount} = {bin.Count * 100f / _sampleCount}%");
                }

                // Every bin's percentage is recomputed, including bins the sample missed, because
                // the total grew. For example, a bin with Count 1 reads 25% after 4 samples.
                bin.Percentage = bin.Count * 100f / _sampleCount;
            });

            _odrList.ForEach((bin) =>
            {
                if (bin.Range.IsInRange(value))
                {
                    bin.OccurrenceNumber += 1;
                    string scope = bin.Range.GetInequation();
                    Trace($"sample {value} falls in range {{{scope}}}");
                    Trace($"in range {{{scope}}}: sample count = {bin.OccurrenceNumber}");
                }
            });
        }

        private List<OccurrenceDistributionRange> _odrList = new List<OccurrenceDistributionRange>();

        private List<PercentageDistributionRange> _pdrList = new List<PercentageDistributionRange>();

        private const string AddRangeError = "distribution range should be added before any sample value is added";
    }

    /// <summary>
    /// Output runs Calculate and returns only the average.
    /// </summary>
    public class StatisticsAverage : StatisticsCalculator, IAnalysisTarget
    {
        public StatisticsAverage() : base(false, enableAvg: true) { }

        public object? Output
        {
            get
            {
                Calculate();
                return _stats.Average;
            }
        }

        public float? TypedResult => (float?)Output;
    }

    public class StatisticsMaximum : StatisticsCalculator, IAnalysisTarget
    {
        /// <summary>
        /// Enabling range tracks the minimum as well, though only the maximum is returned.
        /// </summary>
        public StatisticsMaximum() : base(false, enableRange: true) { }

        /// <summary>
        /// No Calculate call is needed, because Add updates the maximum directly.
        /// </summary>
        public object? Output => _stats.Maximum;

        public float? TypedResult => (float?)Output;
    }

    public class StatisticsSummary : StatisticsCalculator, IAnalysisTarget
    {
        public StatisticsSummary() : base(enableSum: true) { }

        /// <summary>
        /// Returns the boxed running sum. TypedResult unboxes it back to float.
        /// </summary>
        public object? Output => _summation;

        public float TypedResult => (float)Output;
    }

    public class StatisticsCount : StatisticsCalculator, IAnalysisTarget
    {
        /// <summary>
        /// All flags are off, so only the count changes.
        /// </summary>
        public StatisticsCount() : base() { }

        /// <summary>
        /// Counts condition hits without taking any values; a false condition leaves the count as
        /// it is.
        /// </summary>
        public new void Add(bool when = true)
        {
            if (when)
            {
                _sampleCount++;
                Trace($"sample count is increased: {_sampleCount}");
            }
            else
            {
                Trace($"sample count is not increased");
            }
        }

        /// <summary>
        /// The value form is blocked, so counting can only go through Add(bool).
        /// </summary>
        public new void Add(float? nullableValue, bool when) { throw new NotImplementedException("void Add(float?, bool) is not implemented for StatisticsCount"); }

        public object? Output => _sampleCount;

        public uint TypedResult => (uint)Output;
    }

    /// <summary>
    /// Lets a host inject a trace sink and receive callbacks before and after each analysis
    /// iteration.
    /// </summary>
    public interface IAnalysisTraceable
    {
        Action<string> Trace { set; }

        void BeforeAnalysisIteration();

        void AfterAnalysisIteration();
    }
}
