using System.Reflection;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// Only the assembly version used for the SDK is held here.
    /// </summary>
    public static class ApplictionHelper
    {
        /// <summary>
        /// The application version for the SDK
        /// </summary>
        /// <value>
        /// The sdk application version.
        /// </value>
        public static string SDKAppVersion { get; set; } = Assembly.GetExecutingAssembly().GetName()?.Version?.ToString();
    }
}
