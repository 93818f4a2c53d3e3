using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager
{
    /// <summary>
    /// Analytics Alert Manager plugin
    /// </summary>
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAgentPlugin, IAlertManager, IInitializationNotificationSupport, IDatatypeStateManagement
    {

        /// Prepares alert report for specific sender and triggers alert callback to its subscribers
        private async Task CallbackClientAlertsAsync(DatatypeId datatypeId, Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> alertSet, CancellationToken ct)
        {
            // Every exception from the removal or from an observer's OnNext is logged, not thrown.
            // One failing observer therefore ends delivery for the rest of the batch without the
            // caller knowing.
            try
            {
                // Expired subscriptions are removed before any lookups, so an expired subscription
                // never receives this batch. The null argument is passed as it stands to the
                // removal call.
                await RemoveExpiredAlertSubscriptionAsync(null, ct).ConfigureAwait(false);

                foreach (var (clientAppId, items) in alertSet)
                {
                    // Only the items that have data.  Others may have been used for deltas.
                    foreach (var (p, d) in from x in items where !DatatypeItem.IsEmpty(x.Item2) select x)
                    {
                        // Each item is looked up under two keys: one for subscribers to every item
                        // of the datatype and one for subscribers to this item id only.
                        var all = new SubscriptionKey(datatypeId, ItemId.All);
                        var specific = new SubscriptionKey(datatypeId, d.ItemId);

                        // Check for all versions of this matching datatype
                        if (_observers.TryGetValue(all, out var subscriptions) && subscriptions.TryGetValue(clientAppId, out var subscription) && subscription.Params.Equals(p))
                        {
                            subscription.Observer.OnNext(d);
                        }

                        // Check for specific version of this datatype if it exists
                        if (_observers.TryGetValue(specific, out var subscriptions2) && subscriptions2.TryGetValue(clientAppId, out var subscription2) && subscription2.Params.Equals(p))
                        {
                            subscription2.Observer.OnNext(d);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, "An exception occurred in CallbackClientAlertsAsync");
            }
        }
    }
}
