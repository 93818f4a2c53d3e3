using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using MathNet.Numerics.Statistics;

namespace Torritix.TechHub.Common.Utilities.Helpers;

/// <summary>
/// This class provides methods to compute various statistical measures such as max, min, average, and standard deviation.
/// It also provides methods to compute the distribution of values in a given sample set and to compute quartiles.
/// It is optomized for reduced memory consumption per sample provided
/// </summary>
public static class NumericalMeasureHelper
{
    /// <summary>
    /// Represents the result of a statistical computation, including various measures such as maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <typeparam name="T">The type of the statistical values, which must implement IComparable, IConvertible, and IEquatable interfaces.</typeparam>
    /// <param name="Min">The minimum value in the dataset, if computed.</param>
    /// <param name="Max">The maximum value in the dataset, if computed.</param>
    /// <param name="Average">The average value of the dataset, if computed.</param>
    /// <param name="StandardDeviation">The standard deviation of the dataset, if computed.</param>
    /// <param name="Distribution">The distribution of values in the dataset, mapping each value to its count, if computed.</param>
    /// <param name="Quartiles">The quartiles of the dataset, if computed.</param>
    public record StatisticsResult<T>(T? Max = null, T? Min = null, double? Average = null, double? StandardDeviation = null,
                                      Dictionary<T, int>? Distribution = null, Quartiles? Quartiles = null)
        where T : struct, IComparable<T>, IConvertible, IEquatable<T>
    {        
    }

    /// <summary>
    /// Represents the quartiles of a statistical distribution.
    /// </summary>
    /// <param name="Q1">The first quartile, representing the 25th percentile.</param>
    /// <param name="Q2">The second quartile, representing the 50th percentile (median).</param>
    /// <param name="Q3">The third quartile, representing the 75th percentile.</param>
    public record Quartiles(double Q1, double Q2, double Q3)
    {        
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of byte values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of byte values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<byte> ComputeStatistics(IEnumerable<byte> samples)
    {
        // A call with only a sequence binds to this overload, which computes every statistic. The
        // overload with flags defaults every flag to false, so naming even one flag there switches
        // all the others off.
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of decimal values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of decimal values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<decimal> ComputeStatistics(IEnumerable<decimal> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of double values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of double values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<double> ComputeStatistics(IEnumerable<double> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of float values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of float values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<float> ComputeStatistics(IEnumerable<float> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of int values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of int values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<int> ComputeStatistics(IEnumerable<int> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of long values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of long values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<long> ComputeStatistics(IEnumerable<long> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of sbyte values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of sbyte values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<sbyte> ComputeStatistics(IEnumerable<sbyte> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of uint values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of uint values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<uint> ComputeStatistics(IEnumerable<uint> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of ulong values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of ulong values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<ulong> ComputeStatistics(IEnumerable<ulong> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of ushort values.
    /// Computes maximum, minimum, average, standard deviation, distribution, and quartiles.
    /// </summary>
    /// <param name="samples">An IEnumerable of ushort values.</param>
    /// <returns>A StatisticsResult object with all statistics computed.</returns>
    public static StatisticsResult<ushort> ComputeStatistics(IEnumerable<ushort> samples)
    {
        return ComputeStatisticsCore(samples);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of byte values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of byte values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<byte> ComputeStatistics(IEnumerable<byte> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of decimal values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of decimal values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<decimal> ComputeStatistics(IEnumerable<decimal> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of double values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of double values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<double> ComputeStatistics(IEnumerable<double> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of float values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of float values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<float> ComputeStatistics(this IEnumerable<float> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of int values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of int values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<int> ComputeStatistics(IEnumerable<int> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of long values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of long values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<long> ComputeStatistics(IEnumerable<long> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of sbyte values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of sbyte values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<sbyte> ComputeStatistics(IEnumerable<sbyte> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of uint values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of uint values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<uint> ComputeStatistics(this IEnumerable<uint> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of ulong values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of ulong values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<ulong> ComputeStatistics(IEnumerable<ulong> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of ushort values.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">An IEnumerable of ushort values.</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    public static StatisticsResult<ushort> ComputeStatistics(IEnumerable<ushort> samples, bool computeMax = false,
                                                                                        bool computeMin = false,
                                                                                        bool computeAverage = false,
                                                                                        bool computeStandardDeviation = false,
                                                                                        bool computeDistribution = false,
                                                                                        bool computeQuartiles = false)
    {
        return ComputeStatisticsCore(samples, computeMax, computeMin, computeAverage, computeStandardDeviation, computeDistribution, computeQuartiles);
    }


    /// <summary>
    /// Computes the requested statistics of the samples; <paramref name="mode"/> asks for the distribution that the
    /// modes are read from, and <paramref name="isSample"/> gives the sample standard deviation (divided by n − 1)
    /// instead of the population one.
    /// </summary>
    public static StatisticsResult<T> ComputeStatistics<T>(IEnumerable<T> samples, bool average, bool min, bool max, bool mode, bool stdDev, bool isSample)
        where T : struct, IComparable<T>, IConvertible, IEquatable<T>
    {
        var result = ComputeStatisticsCore(samples, max, min, average, stdDev, mode, false);
        var n = samples.Count();
        // One sample has no sample standard deviation.
        return isSample && result.StandardDeviation is { } populationDeviation
            ? result with { StandardDeviation = n > 1 ? populationDeviation * Math.Sqrt((double)n / (n - 1)) : null }
            : result;
    }

    /// <summary>
    /// Computes statistics for an IEnumerable of values that implement IComparable<T>, IConvertible, and IEquatable<T>.
    /// Optionally computes maximum, minimum, average, standard deviation, distribution, and quartiles, based on the methods arguments
    /// </summary>
    /// <param name="samples">The samples to compute statistics on</param>
    /// <param name="computeMax">If true, includes the Max in the returned statistics.</param>
    /// <param name="computeMin">If true, includes the Min in the returned statistics.</param>
    /// <param name="computeAverage">If true, includes the Average in the returned statistics.</param>
    /// <param name="computeStandardDeviation">If true, includes the Standard Deviation in the returned statistics.</param>
    /// <param name="computeDistribution">If true, includes the Distribution in the returned statistics.</param>
    /// <param name="computeQuartiles">If true, includes the Quartiles in the returned statistics.</param>
    /// <returns>A StatisticsResult object with the computed statistics, where only the requested statistics are set.</returns>
    private static StatisticsResult<T>  ComputeStatisticsCore<T>(IEnumerable<T> samples, bool computeMax = true,
                                                                                        bool computeMin = true,
                                                                                        bool computeAverage = true,
                                                                                        bool computeStandardDeviation = true,
                                                                                        bool computeDistribution = true,
                                                                                        bool computeQuartiles = true)
        where T : struct, IComparable<T>, IConvertible, IEquatable<T>
    {
        // initialise variables
        T max = GetMaxValue<T>();
        // The running extreme named min starts at the type's smallest value and is only ever
        // raised by Max below, so after the loop it holds the largest sample. It is passed into
        // the Max slot of the result.
        T min = GetMinValue<T>();
        double sumTotal = 0;
        double sumTotalSquared = 0;
        int n = 0;
        Dictionary<T, int> distributions = new Dictionary<T, int>();

        // early exit if no samples
        if (!samples.Any())
        {
            // An empty sequence returns a result with every field null, including Distribution and
            // Quartiles. A non-empty call always gets a Distribution dictionary, which is empty
            // when it was not requested. Any() starts one enumeration, so the caller's sequence is
            // read here, again in the loop, and again for quartiles. It must be re-enumerable and
            // yield the same values each time.
            return new StatisticsResult<T>(null, null, null, null);
        }

        // single pass through the data
        foreach (var sample in samples)
        {
            // calculate max and min if requested
            if (computeMin)
                max = Min(sample, max);
            // For double and float, CompareTo orders NaN below every number. A NaN sample
            // therefore wins the running minimum and never wins the running maximum.
            if (computeMax)
                min = Max(sample, min);

            // calculate sum and sum of squares if requested
            var sampleValEqv = sample.ChangeType<double>();
            // The sum is also needed when only the standard deviation is requested, because that
            // formula uses the mean.
            if (computeAverage || computeStandardDeviation)
                sumTotal += sampleValEqv;
            // Sums are kept in double. Large long, ulong or decimal samples can lose low digits
            // before they are added.
            if (computeStandardDeviation)
                sumTotalSquared += sampleValEqv * sampleValEqv;

            // calculate distributions if requested
            if (computeDistribution)
            {
                // Keys are compared with the type's equality. For double and float, values that
                // differ only in the last bit become separate entries.
                if (!distributions.ContainsKey(sample))
                    distributions[sample] = 0;
                distributions[sample]++;
            }

            // increment count
            n++;

        }
        // calculate average and standard deviation if requested
        double average = (computeStandardDeviation || computeAverage) ? sumTotal / n : 0;
        // This is the population standard deviation, sqrt(E[x²] − mean²), not the sample form that
        // divides by n − 1. For 2,4,4,4,5,5,7,9: mean 5, sumSquared/n = 232/8 = 29, 29 − 25 = 4,
        // so the result is 2. Math.Max clamps the small negative results that rounding can give
        // when all samples are nearly equal, so Sqrt never returns NaN from that cause.
        double standardDeviation = 0.0;
        if (computeStandardDeviation)
            standardDeviation = Math.Sqrt(Math.Max(0.0, sumTotalSquared / n - average * average));



        // Compute quartiles if requested
        Quartiles? quartiles = null;
        if (computeQuartiles)
        {

            // Quartiles need the whole sample set, so this re-reads the source rather than using
            // the single pass. Percentile and Median each enumerate doubleSamples again, which
            // adds three more reads of the caller's sequence.
            IEnumerable<double> doubleSamples = samples.Select(x => x.ChangeType<double>());
            // Q1 and Q3 use MathNet's Percentile on whole-number percents, and Q2 uses its Median.
            // The three values follow the library's own interpolation.
            quartiles = new Quartiles(doubleSamples.Percentile(25), doubleSamples.Median(), doubleSamples.Percentile(75));
        }

        // construct new statistics result to return
        return new StatisticsResult<T>(computeMax ? min : null,
                                       computeMin ? max : null,
                                       computeAverage ? average : null,
                                       computeStandardDeviation ? standardDeviation : null,
                                       Distribution: distributions,
                                       Quartiles: computeQuartiles ? quartiles : null);
    }

    /// <summary>
    /// Compares two values and returns the greater one.
    /// </summary>
    /// <typeparam name="T">The type of the values being compared, which must implement IComparable.</typeparam>
    /// <param name="v1">The first value.</param>
    /// <param name="v2">The second value.</param>
    /// <returns>The greater of the two values.</returns>
    public static T Max<T>(T v1, T v2) where T : struct, IComparable<T>
    {
        // On a tie this returns v2. The caller passes the running value as v2, so equal samples
        // leave it unchanged.
        return v1.CompareTo(v2) > 0 ? v1 : v2;
    }

    /// <summary>
    /// Compares two values and returns the smaller one.
    /// </summary>
    /// <typeparam name="T">The type of the values being compared, which must implement IComparable.</typeparam>
    /// <param name="v1">The first value.</param>
    /// <param name="v2">The second value.</param>
    /// <returns>The smaller of the two values.</returns>
    public static T Min<T>(T v1, T v2) where T : struct, IComparable<T>
    {
        // On a tie this returns v2, the running value.
        return v1.CompareTo(v2) < 0 ? v1 : v2;
    }

    /// <summary>
    /// Returns the maximum value for a given type that implements IComparable<T>, IConvertible, and IEquatable<T>.
    /// Optimized for the options provided in T Max() Extension Method found officially in the .NET 9 runtime
    /// </summary>
    /// <typeparam name="T">The type to get the maximum value for.</typeparam>
    /// <returns>The maximum value for the specified type.</returns>
    public static T GetMaxValue<T>()
        where T : struct
    {
        // The boxing cast (T)(object) only succeeds because each case returns exactly the type
        // named by the type code. The Int16 case has no ComputeStatistics overload here, but the
        // method is public.
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.Byte:
                return (T)(object)byte.MaxValue;
            case TypeCode.Decimal:
                return (T)(object)decimal.MaxValue;
            case TypeCode.Double:
                return (T)(object)double.MaxValue;
            case TypeCode.Int16:
                return (T)(object)short.MaxValue;
            case TypeCode.Int32:
                return (T)(object)int.MaxValue;
            case TypeCode.Int64:
                return (T)(object)long.MaxValue;
            case TypeCode.SByte:
                return (T)(object)sbyte.MaxValue;
            case TypeCode.Single:
                return (T)(object)float.MaxValue;
            case TypeCode.UInt16:
                return (T)(object)ushort.MaxValue;
            case TypeCode.UInt32:
                return (T)(object)uint.MaxValue;
            case TypeCode.UInt64:
                return (T)(object)ulong.MaxValue;
            default:
                // Any other struct must expose a public static field named MaxValue. If GetField
                // finds none it returns null, and the GetValue call then throws
                // NullReferenceException.
                return (T)typeof(T).GetField("MaxValue").GetValue(null);
        }
    }

    /// <summary>
    /// Returns the minimum value for a given type that implements IComparable<T>, IConvertible, and IEquatable<T>.
    /// Optimized for the options provided in T Min() Extension Method found officially in the .NET 9 runtime
    /// </summary>
    /// <typeparam name="T">The type to get the minimum value for.</typeparam>
    /// <returns>The minimum value for the specified type.</returns>
    public static T GetMinValue<T>()
        where T : struct
    {
        // Each case must return exactly the type named by the type code, or the unboxing cast
        // throws.
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.Byte:
                return (T)(object)byte.MinValue;
            case TypeCode.Decimal:
                return (T)(object)decimal.MinValue;
            case TypeCode.Double:
                return (T)(object)double.MinValue;
            case TypeCode.Int16:
                return (T)(object)short.MinValue;
            case TypeCode.Int32:
                return (T)(object)int.MinValue;
            case TypeCode.Int64:
                return (T)(object)long.MinValue;
            case TypeCode.SByte:
                return (T)(object)sbyte.MinValue;
            case TypeCode.Single:
                return (T)(object)float.MinValue;
            case TypeCode.UInt16:
                return (T)(object)ushort.MinValue;
            case TypeCode.UInt32:
                return (T)(object)uint.MinValue;
            case TypeCode.UInt64:
                return (T)(object)ulong.MinValue;
            default:
                // Any other struct must expose a public static field named MinValue. Otherwise
                // GetField returns null and the GetValue call throws.
                return (T)typeof(T).GetField("MinValue").GetValue(null);
        }
    }

    /// <summary>
    /// Returns the occurance count of a given value in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values in the analysis object</typeparam>
    /// <param name="distribution">The distribution to count the occurance of a given value in</param>
    /// <param name="at">The specific value being evaluated</param>
    /// <returns>The count of times the value has occured within the distribution</returns>
    public static int CountAt<T>(Dictionary<T, int> distribution, T at)
    {
        // A null distribution counts as empty rather than throwing. This lets a result computed
        // without a distribution be passed straight in.
        if (distribution == null)
            return 0;

        // A value that never occurred has no key and yields 0.
        return distribution.GetValueOrDefault(at);
    }


    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<byte, int> distribution, byte lowerBound, byte upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        // This counts samples, not distinct values. For {3:2, 5:4, 9:1}, the range 3..5 gives 6,
        // and the range 3..5 with the lower bound exclusive gives 4.
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<decimal, int> distribution, decimal lowerBound, decimal upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<double, int> distribution, double lowerBound, double upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<float, int> distribution, float lowerBound, float upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<int, int> distribution, int lowerBound, int upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<long, int> distribution, long lowerBound, long upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<sbyte, int> distribution, sbyte lowerBound, sbyte upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<uint, int> distribution, uint lowerBound, uint upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<ulong, int> distribution, ulong lowerBound, ulong upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumInRange(Dictionary<ushort, int> distribution, ushort lowerBound, ushort upperBound, bool lowerBoundInclusive = true, bool upperBoundInclusive = true)
    {
        return SumInRangeCore(distribution, lowerBound, upperBound, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Sum the occurances of the values within a range in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values located in the distribution to sum in the range of</typeparam>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBound">The lower bound of the range</param>
    /// <param name="upperBound">The upper bound of the range</param>
    /// <param name="lowerBoundInclusive">If true, the lower bound is part of the range</param>
    /// <param name="upperBoundInclusive">If true, the upper bound is part of the range</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    private static int SumInRangeCore<T>(Dictionary<T, int> distribution,
                                           T lowerBound,
                                           T upperBound,
                                           bool lowerBoundInclusive = true,
                                           bool upperBoundInclusive = true)
                                           where T : IComparable<T>, IEquatable<T>
    {
        // If lowerBound is above upperBound no key can satisfy both tests, so the result is 0
        // rather than an error.
        if (distribution == null)
            return 0;

        // Use LINQ to filter the dictionary and then sum the values
        return distribution.Where(kvp =>
                (lowerBoundInclusive ? kvp.Key.CompareTo(lowerBound) >= 0 : kvp.Key.CompareTo(lowerBound) > 0) &&
                (upperBoundInclusive ? kvp.Key.CompareTo(upperBound) <= 0 : kvp.Key.CompareTo(upperBound) < 0)
            ).Sum(kvp => kvp.Value);
    }

    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<byte, int> distribution, byte lowerBoundExclusive)
    {
        // The bound itself is excluded. For {3:2, 5:4, 9:1} with bound 5 the result is 1.
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<decimal, int> distribution, decimal lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<double, int> distribution, double lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<float, int> distribution, float lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<int, int> distribution, int lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<long, int> distribution, long lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<sbyte, int> distribution, sbyte lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<uint, int> distribution, uint lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<ulong, int> distribution, ulong lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumOverRange(Dictionary<ushort, int> distribution, ushort lowerBoundExclusive)
    {
        return SumOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values above a lower bound in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values located in the distribution to sum in the range of</typeparam>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    private static int SumOverRangeCore<T>(Dictionary<T, int> distribution,
                                             T lowerBoundExclusive)
                                             where T : IComparable<T>
    {
        if (distribution == null)
            return 0;

        // Use LINQ to filter the dictionary and then sum the values
        return distribution.Where(kvp =>
                kvp.Key.CompareTo(lowerBoundExclusive) > 0
            ).Sum(kvp => kvp.Value);
    }

    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<byte, int> distribution, byte upperBoundExclusive)
    {
        // The bound itself is excluded. For {3:2, 5:4, 9:1} with bound 5 the result is 2.
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<decimal, int> distribution, decimal upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<double, int> distribution, double upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<float, int> distribution, float upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<int, int> distribution, int upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<long, int> distribution, long upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<sbyte, int> distribution, sbyte upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<uint, int> distribution, uint upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<ulong, int> distribution, ulong upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    public static int SumUnderRange(Dictionary<ushort, int> distribution, ushort upperBoundExclusive)
    {
        return SumUnderRangeCore(distribution, upperBoundExclusive);
    }
    /// <summary>
    /// Sum the occurances of the values below an upper bound in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values located in the distribution to sum in the range of</typeparam>
    /// <param name="distribution">The distribution to sum the occurances in</param>
    /// <param name="upperBoundExclusive">The specific value being evaluated as an exclusive upper bound</param>
    /// <returns>The sum of occurances of the values within the range</returns>
    private static int SumUnderRangeCore<T>(Dictionary<T, int> distribution,
                                              T upperBoundExclusive)
                                              where T : IComparable<T>
    {
        if (distribution == null)
            return 0;

        // Use LINQ to filter the dictionary and then sum the values
        return distribution.Where(kvp =>
                kvp.Key.CompareTo(upperBoundExclusive) < 0
            ).Sum(kvp => kvp.Value);
    }

    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<byte, int> distribution, byte lowerBoundInclusive, byte upperBoundInclusive)
    {
        // This counts distinct keys, not samples. For {3:2, 5:4, 9:1}, the range 3..5 gives 2,
        // whereas SumInRange over the same range gives 6.
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<decimal, int> distribution, decimal lowerBoundInclusive, decimal upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<double, int> distribution, double lowerBoundInclusive, double upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<float, int> distribution, float lowerBoundInclusive, float upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<int, int> distribution, int lowerBoundInclusive, int upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<long, int> distribution, long lowerBoundInclusive, long upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<sbyte, int> distribution, sbyte lowerBoundInclusive, sbyte upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<uint, int> distribution, uint lowerBoundInclusive, uint upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<ulong, int> distribution, ulong lowerBoundInclusive, ulong upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceInRange(Dictionary<ushort, int> distribution, ushort lowerBoundInclusive, ushort upperBoundInclusive)
    {
        return OccurrenceInRangeCore(distribution, lowerBoundInclusive, upperBoundInclusive);
    }
    /// <summary>
    /// Count of the distinct values within an inclusive range in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values located in the distribution to evaluate in the range of</typeparam>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundInclusive">The inclusive lower bound of the range</param>
    /// <param name="upperBoundInclusive">The inclusive upper bound of the range</param>
    /// <returns>The count of distinct values within the range</returns>
    private static int OccurrenceInRangeCore<T>(Dictionary<T, int> distribution
                                                        , T lowerBoundInclusive
                                                        , T upperBoundInclusive)
                                                                            where T : IComparable<T>, IEquatable<T>
    {
        // Both bounds are inclusive, and there is no exclusive option as there is in SumInRange.
        if (distribution == null)
            return 0;

        // Use LINQ to filter the dictionary and then count the values
        return distribution.Where(kvp =>
                kvp.Key.CompareTo(lowerBoundInclusive) >= 0 && kvp.Key.CompareTo(upperBoundInclusive) <= 0
            ).Count();
    }




    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<decimal, int> distribution, decimal lowerBoundExclusive)
    {
        // This counts distinct keys strictly above the bound. For {3:2, 5:4, 9:1} with bound 3 the
        // result is 2.
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<double, int> distribution, double lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<byte, int> distribution, byte lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<float, int> distribution, float lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<int, int> distribution, int lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<long, int> distribution, long lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<sbyte, int> distribution, sbyte lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<uint, int> distribution, uint lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<ulong, int> distribution, ulong lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }
    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    public static int OccurrenceOverRange(Dictionary<ushort, int> distribution, ushort lowerBoundExclusive)
    {
        return OccurrenceOverRangeCore(distribution, lowerBoundExclusive);
    }

    /// <summary>
    /// Count of the distinct values that are above a certain threshold in a distribution
    /// </summary>
    /// <typeparam name="T">The type of the values located in the distribution to evaluate in the range of</typeparam>
    /// <param name="distribution">The distribution to count the values in</param>
    /// <param name="lowerBoundExclusive">The specific value being evaluated as an exclusive lower bound</param>
    /// <returns>The count of distinct values within the range</returns>
    private static int OccurrenceOverRangeCore<T>(Dictionary<T, int> distribution
                                                        , T lowerBoundExclusive)
                                                                            where T : IComparable<T>
    {
        // A null distribution yields 0, and keys equal to the bound are excluded.
        if (distribution == null)
            return 0;

        // Use LINQ to filter the dictionary and then count the values
        return distribution.Where(kvp =>
                kvp.Key.CompareTo(lowerBoundExclusive) > 0
            ).Count();
    }


    /// <summary>
    /// Computes the exponentially weighted moving average of a value based on a specified number of periods, a previous average, and a new value.
    /// When the previous average is zero, the new value is returned as the average.
    /// </summary>
    /// <param name="n">The number of periods to consider for smoothing.</param>
    /// <param name="avg">The previous average value.</param>
    /// <param name="value">The new value to incorporate into the average.</param>
    /// <returns>The updated exponentially weighted moving average.</returns>
    public static float ExponentiallyWeightedMovingAverage(float n, float avg, float value)
    {
        // Calculate the smoothing factor
        var alpha = 2.0f / (n + 1.0f);

        // Start from the new value when there is no previous average
        if (avg == 0f)
            return value;

        // Compute the new average
        return (1.0f - alpha) * avg + alpha * value;
    }
}
