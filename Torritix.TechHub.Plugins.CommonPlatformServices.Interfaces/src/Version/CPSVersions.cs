namespace Torritix.TechHub.Plugins.CommonPlatformServices.Version
{
    /// <summary>
    /// Common Platform Services Plugins version.
    /// </summary>
    public static class CPSVersions
    {
        /// <summary>
        /// 1.0.0.0.
        /// </summary>
        public const string PluginVersion = "1.0.0.0";
    }
}
