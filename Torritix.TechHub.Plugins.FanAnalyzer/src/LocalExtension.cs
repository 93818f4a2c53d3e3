/*
 * Helpers for the fan processor: counting values that fall in a half-open range, and copying a
 * statistics result into nullable float fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins;

internal static class LocalExtension
{
    public static int CountInRangeLeft<TValue>(this IEnumerable<TValue> values, TValue lb, TValue ub) where TValue : IComparable<TValue>
    {
        // Counts values in (lb, ub], with lb excluded and ub included; for example [0, 500, 501]
        // with bounds 0 and 500 gives 1.
        return values.Where(v => v.CompareTo(lb) > 0 && v.CompareTo(ub) <= 0).Count();
    }

    public static NumericalStatistics ToNumericalStatistics<T>(this NumericalMeasureHelper.StatisticsResult<T> result) where T: struct, IComparable<T>, IConvertible, IEquatable<T>
    {
        return new NumericalStatistics
        {
            Maximum = result.Max.ChangeType<float?>(),
            Minimum = result.Min.ChangeType<float?>(),
            Average = result.Average.ChangeType<float?>(),
            StandardDeviation = result.StandardDeviation.ChangeType<float?>()
        };
    }
}
