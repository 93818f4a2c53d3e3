using System.Collections.Generic;

namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The named extra results of a scan or an apply, each a list of messages.
    /// </summary>
    public static class UpdateResultExtensions
    {
        public static List<string> GetUpToDateTorritixUpdatePackageInfoList(this ExtendedApplicableUpdatesData data) => data?.UpToDatePackages;

        public static List<string> GetDiagnosticMessageList(this ExtendedApplicableUpdatesData data) => data?.DiagnosticMessages;

        public static List<string> GetFailedCatalogList(this ExtendedApplicableUpdatesData data) => data?.FailedCatalogs;

        /// <summary>
        /// The reasons why packages could not be applied, one a line; null where every package applied.
        /// </summary>
        public static string GetNotApplicableInfoList(this ExtendedUpdatesApplyResult result) =>
            result == null || result.NotApplicableInfo.Count == 0 ? null : string.Join("\n", result.NotApplicableInfo);
    }
}
