/*
 * Manages alert subscriptions for the plugin. SubscribeForAlertsAsync ties the caller's token to
 * the one made by LinkToken and waits for notification support to start. It then passes the
 * datatype's default alert parameters to SubscribeForAlertsInternalAsync.
 * SubscribeToDatatypesAsync works under _subscriptionSync. It opens one streaming subscription per
 * datatype that assessment-based alerts depend on with StreamFirst retrieval, and records each id
 * in _subscriptions. The _subscribed flag, _subscriptions and _tokenSource are shared with the
 * rest of the partial class.
 */
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// Plugin that manages DTP alerts.
/// </summary>
[DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin", "Manages DTP alerts.")]
[DtpPublisher]
[PublishedInterface(typeof(IAlertManager))]
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    #region IAlertManager Implementation

    /// <inheritdoc />
    public async Task SubscribeForAlertsAsync(ClientAppId clientAppId,
                                            DatatypeId datatypeId,
                                            ItemId itemId,
                                            IObserver<IAlertDatatypeItem> observer,
                                            TimeSpan duration,
                                            CancellationToken ct)
    {
        // Replacing ct with the linked token makes every later await in this method observe the
        // token source built by LinkToken; the using disposes that source when the subscription
        // call completes.
        using var linkedTokenSource = LinkToken(ct);
        ct = linkedTokenSource.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // The datatype must have an entry in AvailableDatatypeMetadata, because the null-forgiving
        // lookup dereferences DefaultAlertParameters directly.
        await SubscribeForAlertsInternalAsync(clientAppId,
                                              datatypeId,
                                              itemId,
                                              AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId)!.DefaultAlertParameters,
                                              observer,
                                              duration,
                                              ct);
    }
    #endregion

    #region Subscription Management and IDataCollectionManager implementation
    /// <inheritdoc/>
    protected override async Task SubscribeToDatatypesAsync()
    {
        // The handle is held until the method returns, so the check of _subscribed and the
        // subscribing loop run under _subscriptionSync as one unit; it waits with no time limit
        // but stops on _tokenSource cancellation.
        using var subscriptionLock = await _subscriptionSync.SpinAsync(Timeout.InfiniteTimeSpan, _tokenSource.Token);

        // Work is done only when no earlier call succeeded and a streaming source exists, so
        // repeated calls after a success do nothing.
        if(!_subscribed && _streaming is not null)
        {
            try
            {
                // The query is deferred and is evaluated again by Any and by the foreach. Distinct
                // with RuleComparerByDatatypeId merges rules the comparer treats as equal, so two
                // alerts sharing a dependency get one subscription.
                var streamingRules = AvailableDatatypeMetadata.Where(m => m.AlertType == AlertType.AssessmentBased)
                                                              .SelectMany(m => m.DependencyRules)
                                                              .Where(d => d.RetrievalOptions == RetrievalOptions.StreamFirst)
                                                              .Distinct(new RuleComparerByDatatypeId());

                if(streamingRules.Any())
                {
                    foreach(var rule in streamingRules)
                    {
                        try
                        {
                            // The rule's type is built with its parameterless constructor only to
                            // read its DatatypeId; a type without one, or not implementing the
                            // interface, throws and is handled by the per-rule catch.
                            var datatypeId = ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(rule.DatatypeType)!).Metadata.DatatypeId;
                            _log.Info($"Subscribing for {rule.DatatypeType.Name} data notifications...");
                            var subscriptionId = await _streaming.SubscribeToDatatypeAsync(datatypeId, new DatatypeObserver(datatypeId, this), _tokenSource.Token);
                            _log.Info($"Added subscription for {rule.DatatypeType.Name} with id {subscriptionId}");
                            _subscriptions.Add(subscriptionId);

                        }
                        catch(Exception ex)
                        {
                            // A failure is logged and the loop goes on, so one bad rule does not
                            // block the other subscriptions.
                            _log.Warning($"Failed to subscribed for {rule.DatatypeType.Name} notifications: {ex}");
                        }
                    }
                    // If every rule failed, _subscriptions gains nothing, the flag stays false
                    // when the list is empty, and a later call tries again.
                    _subscribed = _subscriptions.Any();
                }
            }
            catch(Exception ex)
            {
                _log.Error($"An exception occurred in {nameof(SubscribeToDatatypesAsync)}: {ex}");
                // Errors outside the per-rule block, such as one while evaluating the query, leave
                // the flag false so subscribing can be retried.
                _subscribed = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// The values start at 1, so default(DatabaseBehavior), which is 0, is neither member.
    /// </summary>
    private enum DatabaseBehavior
    {
        Store = 1,
        DoNotStore = 2,
    }
}
