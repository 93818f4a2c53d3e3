/*
 * Raises SMART cross-threshold alerts for drives that are not SSDs: one for the raw read error
 * rate and one for the reallocated sector count. Both methods follow the same path. They group the
 * SMART samples by item and keep only each item's newest sample. They select items whose
 * normalized value has fallen to or below the threshold, and pass each match to ToAlert. An empty
 * sample set throws instead of yielding no alerts.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        #region Alert Methods

        [AlertMethod]
        private List<AlertDatatypeItem<StorageRawReadErrorRateCrossThresholdAlert>> EvaluateRawReadErrorRateCrossThresholdAlert(ItemId itemId, RawReadErrorRateCrossThresholdAlertParameters parameters, RawReadErrorRateCrossThresholdAlertDependencies dependencies, CancellationToken ct)
        {
            // With no samples at all, the method reports missing dependencies instead of returning
            // an empty list, which would read as "no alert".
            if (!dependencies.SmartDynamicInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
            }

            return dependencies.SmartDynamicInfo
                .GroupBy(sdi => sdi.ItemId)
                .ToDictionary(ds => ds.Key, ds => ds.ToList().OrderByDescending(sdi => sdi.Timestamp))
                .Where(kvp =>
                {
                    var sdi = kvp.Value.First().Data;
                    // Samples with no data or no name, and SSDs, never alert.
                    if (sdi != null && !string.IsNullOrEmpty(sdi.Name) && !IsSSD(sdi))
                    {
                        // Both values must be present and above zero, for example Normal 40 with
                        // Threshold 51 alerts because 40 <= 51, while Normal 100 or a zero
                        // threshold does not.
                        if (sdi.RawReadErrorRate?.Normal != null && sdi.RawReadErrorRate?.Threshold != null
                            && sdi.RawReadErrorRate?.Normal > 0 && sdi.RawReadErrorRate?.Threshold > 0 &&
                            sdi.RawReadErrorRate?.Normal <= sdi.RawReadErrorRate?.Threshold)
                        {
                            return true;
                        }
                    }
                    return false;
                })
                .Select(kvp => ToAlert(kvp, dependencies))
                .ToList();
        }

        [AlertMethod]
        private List<AlertDatatypeItem<StorageReallocatedSectorCountCrossThresholdAlert>> EvaluateReallocatedSectorCountCrossThresholdAlert(ItemId itemId, ReallocatedSectorCountCrossThresholdAlertParameters parameters, ReallocatedSectorCountCrossThresholdAlertDependencies dependencies, CancellationToken ct)
        {
            if (!dependencies.SmartDynamicInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
            }

            return dependencies.SmartDynamicInfo
                .GroupBy(sdi => sdi.ItemId)
                .ToDictionary(ds => ds.Key, ds => ds.ToList().OrderByDescending(sdi => sdi.Timestamp))
                .Where(kvp =>
                {
                    // Same newest-sample selection as the read error rate check.
                    var sdi = kvp.Value.First().Data;
                    if (sdi != null && !string.IsNullOrEmpty(sdi.Name) && !IsSSD(sdi))
                    {
                        // Same rule applied to the reallocated sector count, for example Normal 51
                        // with Threshold 51 alerts.
                        if (sdi.ReallocSectorCount?.Normal != null && sdi.ReallocSectorCount?.Threshold != null
                            && sdi.ReallocSectorCount?.Normal > 0 && sdi.ReallocSectorCount?.Threshold > 0 &&
                            sdi.ReallocSectorCount?.Normal <= sdi.ReallocSectorCount?.Threshold)
                        {
                            return true;
                        }
                    }
                    return false;
                })
                .Select(kvp => ToAlert(kvp, parameters, dependencies))
                .ToList();
        }

        #endregion
    }
}
