using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Async;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Common.Constants;
using Torritix.TechHub.Analytics.Common.DataManager.Interfaces;
using Torritix.TechHub.Analytics.Common.Helpers;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.DataManager.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.SystemState;
using Torritix.TechHub.Datamanagers.Interfaces;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.SystemState;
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
    [DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin", "Manages DTP alerts.")]
    [DtpPublisher]
    [PublishedInterface(typeof(IAlertManager))]
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAgentPlugin, IAlertManager, IInitializationNotificationSupport, IDatatypeStateManagement
    {
        /// <summary>
        /// Keyed by datatype and item id, or ItemId.All. Each key maps to at most one observer and
        /// parameter set per client app.
        /// </summary>
        private readonly Dictionary<SubscriptionKey, Dictionary<ClientAppId, ObserverAndParameters>> _observers = [];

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
                    foreach (var (p, d) in from x in items where !x.Item2.IsEmpty() select x)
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
