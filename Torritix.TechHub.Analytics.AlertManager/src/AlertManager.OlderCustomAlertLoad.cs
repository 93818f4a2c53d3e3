/*
 * Reads the stored custom alert requests, passes each one that has not yet expired to
 * CustomAlertRequest.Create, and deletes the expired ones from the store. Expired requests are
 * only gathered during the first pass and are removed afterward, so a failed delete is logged and
 * does not stop the rest.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.AlertManager
{
    /// <summary>
    /// Framework plug-in that records Alert requests and notifies stakeholders of active Alerts
    /// </summary>
    [DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin",
        "Manages DTP alerts.")]
    [DtpPublisher]
    [Torritix.Client.Framework.Common.Annotations.PublishedInterface(typeof(IAlertManager))]
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,
        Torritix.TechHub.Analytics.Interfaces.IAlertManager
    {
        #region Load/save and track metadata

        /// <summary>
        /// Completes after every stored request has been either passed on or had its removal
        /// attempted.
        /// </summary>
        private async Task LoadCustomAlertsAsync(CancellationToken ct)
        {
            // Filled by the filter below as a side effect, so it is complete only once the first
            // loop ends.
            var requestsToRemove = new List<CustomAlertRequestData>();

            // check historical custom requests and remove expired request
            foreach (var r in (await _analyticsDm.GetCustomAlertRequestsAsync(ct)).Where(r =>
                     {
                         // The current time is read again for each request, so a request expiring
                         // during the load is treated as expired.
                         if (r.Expires > DateTimeOffset.UtcNow)
                             return true;

                         _log.Trace(r.DatatypeId,
                             $"Already expired request - the historical request with id {r.RequestId} will be removed from the database and not resubmitted");
                         requestsToRemove.Add(r);
                         return false;
                     }))
            {
                CustomAlertRequest.Create(r);
            }

            // Must run after the first loop, because the lazy filter adds expired requests only
            // while that loop is iterating.
            foreach (var r in requestsToRemove)
            {
                // Errors are caught per request so one failed removal still lets the remaining
                // expired requests be removed.
                try
                {
                    await _analyticsDm.RemoveCustomAlertRequestAsync(r.RequestId, ct);
                }
                catch (Exception exc)
                {
                    _log.Error($"Failed to remove custom alert request with id {r.RequestId}: {exc}");
                }
            }
        }

        #endregion
    }
}
