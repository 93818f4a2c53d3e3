/*
 * Turns sequences of monitor measurements into NumericalStatistics with float-valued maximum,
 * minimum and average, plus a mode list. The two sequence overloads first get min, max and average
 * from ComputeStatistics and convert them through the generic overload. They then compute the mode
 * themselves by counting equal values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using static Torritix.TechHub.Common.Utilities.Helpers.NumericalMeasureHelper;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins
{
    internal static class LocalExtension
    {
        /// <summary>
        /// To Float Only Statistics
        /// </summary>
        /// <param name="result">statistics result</param>
        public static NumericalStatistics ToNumericalStatistics<T>(this StatisticsResult<T> result) where T : struct, IComparable<T>, IConvertible, IEquatable<T>
        {
            // Max, Min and Average are each converted to a nullable float, so even a uint result
            // such as a resolution comes out as a float.
            return new()
            {
                Maximum = result.Max.ChangeType<float?>(),
                Minimum = result.Min.ChangeType<float?>(),
                Average = result.Average.ChangeType<float?>(),
            };
        }

        public static NumericalStatistics ToNumericalStatistics(this IEnumerable<uint> inputData)
        {
            NumericalStatistics statisticsResult = inputData.ComputeStatistics(true, true, true).ToNumericalStatistics();
            var groupedCounts = inputData.GroupBy(s => s).ToDictionary(r => r.Key, r => r.Count());
            var sortData = groupedCounts.OrderByDescending(x => x.Value);
            // Mode gets every value tied for the highest count, not just one. For 3, 3, 5, 5, 7
            // the counts are 2, 2 and 1, so both 3 and 5 are added. On empty input no group exists
            // and nothing is added.
            statisticsResult.Mode.AddRange(sortData.Where(x => x.Value == sortData.FirstOrDefault().Value).Select(x => new float?(x.Key)));
            return statisticsResult;
        }
        public static NumericalStatistics ToNumericalStatistics(this IEnumerable<float> inputData)
        {
            NumericalStatistics statisticsResult = inputData.ComputeStatistics(true, true, true).ToNumericalStatistics();
            var groupedCounts = inputData.GroupBy(s => s).ToDictionary(r => r.Key, r => r.Count());
            var sortData = groupedCounts.OrderByDescending(x => x.Value);
            // This uses the same tie rule as the uint overload, but grouping is by exact float
            // equality, so values differing in any bit form separate groups.
            statisticsResult.Mode.AddRange(sortData.Where(x => x.Value == sortData.FirstOrDefault().Value).Select(x => new float?(x.Key)));
            return statisticsResult;
        }
    }
}
