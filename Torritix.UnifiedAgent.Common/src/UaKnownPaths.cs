namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// The TechHub service's names, as its program sets them on its config.
    /// </summary>
    public static class UaKnownPaths
    {
        public const string CompanyName = "Torritix";
        public const string ProductName = "Torritix TechHub";
        public const string ServiceName = "TorritixTechHub";
    }
}
