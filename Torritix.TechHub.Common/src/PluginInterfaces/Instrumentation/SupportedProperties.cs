using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation
{
    /// <summary>
    /// List of supporting global property which will be used in SA
    /// </summary>
    public static class SupportedProperties
    {
        /// <summary>
        /// Maps each global property to the type its value is expected to have. Indexing with a
        /// property that is not listed here throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<GlobalProperty, Type> PropertyTypes { get; } = new()
        {
            [GlobalProperty.PowerState] = typeof(PowerStatus),
            [GlobalProperty.FormFactor] = typeof(FormFactor),
            [GlobalProperty.Manufacturer] = typeof(Manufacturer),
            [GlobalProperty.ServiceTag] = typeof(string),
            [GlobalProperty.MsbAcpiEnabled] = typeof(bool)
        };
    }
}
