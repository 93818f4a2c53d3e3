/*
 * Adapts the shared statistics helper to this plugin's NumericalStatistics. A float sequence is
 * run through ComputeStatistics, and the result's max, min, average and standard deviation are
 * each converted to nullable floats.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Torritix.TechHub.Common.Utilities.Helpers;

    internal static class LocalExtension
    {
        public static NumericalStatistics ToNumericalStatistics<T>(this NumericalMeasureHelper.StatisticsResult<T> result)
            where T : struct, IComparable<T>, IConvertible, IEquatable<T>
        {
            return new NumericalStatistics()
            {
                Maximum = result.Max.ChangeType<float?>(),
                Minimum = result.Min.ChangeType<float?>(),
                Average = result.Average.ChangeType<float?>(),
                StandardDeviation = result.StandardDeviation.ChangeType<float?>()
            };
        }

        public static NumericalStatistics ToNumericalStatistics(this IEnumerable<float> inputData)
        {
            // The six boolean arguments are fixed here, and only the four fields mapped by the
            // generic overload are carried into the returned statistics.
            return inputData.ComputeStatistics(true, true, true, true, false, false).ToNumericalStatistics<float>();
        }
    }
}
