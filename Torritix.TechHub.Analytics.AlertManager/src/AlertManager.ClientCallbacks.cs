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
            // A failing removal or observer does not stop delivery to the rest of the batch.
            try
            {
                // Expired subscriptions are removed before any lookups, so an expired subscription
                // never receives this batch unless the removal fails. The null argument is passed
                // as it stands to the removal call.
                try
                {
                    await RemoveExpiredAlertSubscriptionAsync(null, ct).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _log.Error(ex, "An exception occurred removing expired alert subscriptions in CallbackClientAlertsAsync");
                }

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
                        if (_observers.TryGetValue(all, out var subscriptions) && subscriptions.TryGetValue(clientAppId, out var subscription) && Equals(subscription.Params, p))
                        {
                            try
                            {
                                subscription.Observer.OnNext(d);
                            }
                            catch (Exception ex)
                            {
                                _log.Error(ex, "An exception occurred in an alert observer in CallbackClientAlertsAsync");
                            }
                        }

                        // Check for specific version of this datatype if it exists
                        if (_observers.TryGetValue(specific, out var specificSubscriptions) && specificSubscriptions.TryGetValue(clientAppId, out var specificSubscription) && Equals(specificSubscription.Params, p))
                        {
                            try
                            {
                                specificSubscription.Observer.OnNext(d);
                            }
                            catch (Exception ex)
                            {
                                _log.Error(ex, "An exception occurred in an alert observer in CallbackClientAlertsAsync");
                            }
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
