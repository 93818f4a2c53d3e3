using System;

namespace Torritix.TechHub.Sdk.BaseClientSdk
{
    /// <summary>
    /// Versions of the service components
    /// </summary>
    public struct ComponentVersions
    {
        /// <summary>
        /// A struct, so default instances leave all three versions null until filled in.
        /// </summary>
        public Version CollectionManager;
        public Version DataManager;
        public Version AnalysisManager;
    }
}
