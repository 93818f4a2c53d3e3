/*
 * Evaluates a storage alert that flags drives whose used reserved block count, divided by their
 * unused reserved block count, reaches a configured threshold. The evaluation first loads SMART
 * static and dynamic info as dependencies. It keeps only the dynamic entries that meet the ratio
 * and pairs each one with its static entry by item id to get the eppid and model name. The
 * resulting alert items go to every registered notification profile. They are then either stored
 * in the alert database or sent, one drive at a time, as OpenManage events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torritix.Protobuf.Configurations;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Enums;
using Torritix.TechHub.Sdk.Common.Identifiers;


namespace Torritix.TechHub.Plugins
{
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        private async Task EvaluateHighReservedBlockCountsAlert(HighReservedBlockCountsAlertRegistration registration, HighReservedBlockCountsAlertParameters parameters)
        {
            HighReservedBlockCountsAlertDependencies dependencies = await GetHighReservedBlockCountsAlertDependencies(registration);

            // The query is deferred, so each enumeration below re-runs the filter, the warning and
            // the timestamp. Only the first sample per item id is read, which requires a non-empty
            // value list. For example, used 30, unused 100 and threshold 0.25 give 0.3, which is
            // at least 0.25, so the drive is flagged.
            IEnumerable<AlertDatatypeItem<StorageHighReservedBlockCountsAlert>> offendingItems =
                dependencies.SmartDynamicInfo.ByItemIds.Where(kvp => ExceedsReservedBlockRatio(
                    Convert.ToDouble(kvp.Value.First().Data.UsedReservedBlockCountTotal.RawValue),
                    Convert.ToDouble(kvp.Value.First().Data.UnusedReservedBlockCount.RawValue),
                    Convert.ToDouble(parameters.UsedReservedBlockCountRatioThreshold))).Select(kvp =>
                {
                    // A missing static entry yields a null eppid, but the alert item is still
                    // built, carrying only the warning.
                    var eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid;
                    if (String.IsNullOrWhiteSpace(eppid))
                    {
                        _log.Warning($"No eppid found for this storage {kvp.Key}");
                    }

                    return new AlertDatatypeItem<StorageHighReservedBlockCountsAlert>
                    (
                        new StorageHighReservedBlockCountsAlert
                        {
                            Eppid = eppid,
                            ModelName = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.ModelName,
                            UsedReservedBlockCount = kvp.Value.First().Data.UsedReservedBlockCountTotal.RawValue,
                            UnusedReservedBlockCount = kvp.Value.First().Data.UnusedReservedBlockCount.RawValue,
                            UsedReservedBlockCountRatioThreshold = parameters.UsedReservedBlockCountRatioThreshold
                        },
                        kvp.Key,
                        DateTimeOffset.UtcNow
                    );
                });

            // Profile notification runs whichever platform is selected, before the
            // platform-specific send.
            if (registration.NotificationProfileIds.Count > 0)
            {
                await NotifyProfilesAlert(registration.NotificationProfileIds, offendingItems);
            }

            // Any platform other than these two sends nothing beyond the profile notifications.
            if (parameters.NotificationPlatform == NotificationPlatform.AlertDatabase)
            {
                await SendToDatabase(new AlertDatatypeItems<StorageHighReservedBlockCountsAlert> { Items = offendingItems.ToList() });
            }
            else if (parameters.NotificationPlatform == NotificationPlatform.OpenManage)
            {
                // Rather than reusing the alert items, this loop applies the ratio test again, and
                // it also skips drives without an eppid, because the event is built from it.
                foreach (var kvp in dependencies.SmartDynamicInfo.ByItemIds)
                {
                    var eppid = dependencies.SmartStaticInfo.FirstOrDefault(ss => ss.ItemId == kvp.Key)?.Data.Eppid;

                    if (!String.IsNullOrWhiteSpace(eppid) && ExceedsReservedBlockRatio(
                        Convert.ToDouble(kvp.Value.First().Data.UsedReservedBlockCountTotal.RawValue),
                        Convert.ToDouble(kvp.Value.First().Data.UnusedReservedBlockCount.RawValue),
                        Convert.ToDouble(parameters.UsedReservedBlockCountRatioThreshold)))
                    {
                        // Errors are caught per drive, so a failed event is logged and the loop
                        // continues with the next drive.
                        try
                        {
                            OmEvent omEvent = OmEventUtility.CreateStorageHighReservedBlockCountsEvent(eppid, kvp.Value.First().Data.UsedReservedBlockCountTotal.RawValue);

                            await SendToOpenManage(omEvent);
                        }
                        catch (SdkClientException scEx)
                        {
                            _log.Error("Invalid EPPID value not found in inventory, skipping EPPID {Eppid} with exception {Exception}", eppid, scEx);
                        }
                        catch (OmSdkException omEx)
                        {
                            _log.Error("Trigger Event failed to send to Open Manage with exception: {exception}", omEx.Message);
                        }
                        catch (Exception ex)
                        {
                            _log.Error("An error occurred while processing High Reserved Block Count for EPPID: {Eppid}, {Error}", eppid, ex.Message);
                        }
                    }
                }
            }
        }

        private static bool ExceedsReservedBlockRatio(double used, double unused, double threshold)
        {
            // Both counts must be positive. A zero unused count is rejected before the division,
            // and a zero used count never alerts, even with a threshold of 0.
            return used > 0 && unused > 0 && used / unused >= threshold;
        }

        /// <summary>
        /// The two dependencies are awaited one after the other, static info first.
        /// </summary>
        internal async Task<HighReservedBlockCountsAlertDependencies> GetHighReservedBlockCountsAlertDependencies(HighReservedBlockCountsAlertRegistration registration)
        {
            HighReservedBlockCountsAlertDependencies dependencies = new()
            {
                AnalyticsRegistration = registration,
                SmartStaticInfo = await GetDependency<SmartStaticInfo>(),
                SmartDynamicInfo = await GetDependency<SmartDynamicInfo>()
            };

            return dependencies;
        }
    }
}
