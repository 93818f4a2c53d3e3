/*
 * Pairs an analysis datatype item with a Type; the constructor stores both arguments unchanged,
 * and with-expressions can replace either later.
 */
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using System;

namespace Torritix.DTM.Workflow
{
    public record AnalysisDatatypeWithItem
    {
        public Type Type { get; init; }
        public IAnalysisDatatypeItem Value { get; init; }

        public AnalysisDatatypeWithItem(Type type, IAnalysisDatatypeItem value)
        {
            Type = type;
            Value = value;
        }
    }
}
