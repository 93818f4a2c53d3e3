/*
 * Pairs an alert datatype item with a Type and a parameter string; the constructor stores all
 * three arguments unchanged in init-only properties.
 */
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using System;

namespace Torritix.DTM.Workflow
{
    public record AlertDatatypeWithItem
    {
        public Type Type { get; init; }
        public IAlertDatatypeItem Value { get; init; }
        public string Params { get; init; }

        public AlertDatatypeWithItem(Type type, IAlertDatatypeItem value, string parameters)
        {
            Type = type;
            Value = value;
            Params = parameters;
        }
    }
}
