using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces {
    /// <summary>
    /// This class defines the CommonPlatformServices component informations.
    /// </summary>
    public static class CommonPlatformServicesInfo
    {
        /// <summary>
        /// The unique identifier of CommonPlatformServices component.
        /// </summary>
        public const string Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}";

        /// <summary>
        /// The unique identifier in the <c>Guid</c> format.
        /// </summary>
        public static readonly Guid Guid = System.Guid.Parse(Id);
    }
}
