namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses
{
    /// <summary>
    /// Indicates to the framework whether the plugin requires early loading in the context of threads and is staff
    /// </summary>
    public enum PluginLoadBehavior
    {
        /// <summary>
        /// Starts at 1, so default zero is not a valid load behavior.
        /// </summary>
        Early = 1,
        Late,

        AbsolutelyRequired
    }
}
