/*
 * Serves Muted with its MutedChanged event, plus NoiseSuppressionTransmitEnabled as a plain
 * property. Muted follows the same pattern as Volume: the setter compares and stores, and only a
 * real change walks the shared _eventHandlers dictionary to notify subscriptions registered by
 * AddMutedChangedEventAsync. Those subscriptions sit in the same dictionary as the VolumeChanged
 * ones and are told apart only by their stored event name.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Torritix.TechHub.Commodity.Test;
    using Torritix.TechHub.Common.PluginInterfaces.Commodity;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCommoditySupport;

    public partial class AudioCommodity
    {
        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.Muted))]
        public Task<bool> GetMutedAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                // The error is returned as a faulted task, so callers see it only when they await.
                return Task.FromException<bool>(new NotSupportedException($"Invalid Item: {item}"));
            }
            return Task.FromResult(this.Muted);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.Muted))]
        public async Task SetMutedAsync(ItemId item, bool newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // Muted starts true. Setting true again stores it and returns silently, while setting
            // false notifies each MutedChanged subscriber with MutedChangedArgs(false).
            bool isSet = (newValue != this.Muted);
            this.Muted = newValue;
            if (!isSet)
            {
                return;
            }

            // Subscriptions for every supported item match, since all items share one Muted flag.
            // The event-name test keeps VolumeChanged subscribers out of this loop.
            var eventInfoList = this._eventHandlers.Values
                .Where(v => this.IsItemIdMatched(v.Item) && (v.EventName == nameof(IAudioCommodity.MutedChanged)));
            foreach (var eventInfo in eventInfoList)
            {
                await eventInfo.EventHandler.SafeInvokeAsync(this, new MutedChangedArgs(this.Muted));
            }
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.AddEvent, nameof(IAudioCommodity.MutedChanged))]
        public Task<CommodityEventSubscriptionId> AddMutedChangedEventAsync(ItemId item, IObserver<EventArgs> observer, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                return Task.FromException<CommodityEventSubscriptionId>(new NotSupportedException($"Invalid Item: {item}"));
            }
            CommodityEventSubscriptionId subscriptionId = CommodityEventSubscriptionId.New();
            // A fresh id is made on each call, so adding one observer twice creates two entries
            // and it is notified twice per change.
            this._eventHandlers[subscriptionId] = new EventSubscriptionInfo(item, nameof(IAudioCommodity.MutedChanged), (s, a) => observer.OnNext(a));

            return Task.FromResult(subscriptionId);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.RemoveEvent, nameof(IAudioCommodity.MutedChanged))]
        public Task RemoveMutedChangedEventAsync(CommodityEventSubscriptionId subscription, CancellationToken ct)
        {
            // Removal is by id only, as for VolumeChanged, so either remove method can drop either
            // kind of subscription.
            if (!this._eventHandlers.Remove(subscription))
            {
                return Task.FromException(new ArgumentException("Invalid Event Subscription identifier"));
            }
            return Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.NoiseSuppressionTransmitEnabled), AllowConcurrentCalls = true)]
        public Task<OnOff> GetNoiseSuppressionTransmitEnabledAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                // Thrown directly, because this getter is not async.
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            return Task.FromResult(this.NoiseSuppressionTransmitEnabled);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.NoiseSuppressionTransmitEnabled))]
        public async Task SetNoiseSuppressionTransmitEnabledAsync(ItemId item, OnOff newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // No change check is made and no event is raised for this property.
            this.NoiseSuppressionTransmitEnabled = newValue;
            await Task.CompletedTask;
        }
    }
}
