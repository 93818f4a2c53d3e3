/*
 * Serves the Volume property and VolumeChanged event of IAudioCommodity for a fixed set of
 * simulated items, along with the item enumerator and the support checker. Both the enumerator and
 * the checker read SupportedItemId, which the constructor builds, and each Volume handler rejects
 * items outside that set. SetVolumeAsync and the add and remove methods share _eventHandlers:
 * subscriptions are stored there by id, and a real volume change walks the dictionary to notify
 * VolumeChanged observers.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Torritix.TechHub.Commodity.Test;
    using Torritix.TechHub.Common.PluginInterfaces.Commodity;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Newtonsoft.Json.Linq;
    using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCommoditySupport;

    public partial class AudioCommodity
    {
        /// <summary>
        /// Every item check in the class goes through this membership test against the three ids
        /// set up in the constructor.
        /// </summary>
        private bool IsItemIdMatched(ItemId target)
        {
            return this.SupportedItemId.Contains(target);
        }

        [ItemEnumerator(typeof(IAudioCommodity), AllowConcurrentCalls = true)]
        public Task<IEnumerable<ItemId>> ItemEnumeratorAsync(CancellationToken ct)
        {
            return Task.FromResult(this.SupportedItemId);
        }

        /// <summary>
        /// memberName and operation are ignored, so any member of a listed item is reported as
        /// supported.
        /// </summary>
        [OperationSupportChecker(typeof(IAudioCommodity), AllowConcurrentCalls = true)]
        public ValueTask<bool> SupportCheckerAsync(ItemId item, string memberName, CommodityOperation operation, CancellationToken ct)
        {
            return new ValueTask<bool>(result: this.SupportedItemId.Contains(item));
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.Volume), AllowConcurrentCalls = true)]
        public Task<int> GetVolumeAsync(ItemId item, CancellationToken ct)
        {
            // The method is not async, so the NotSupportedException is thrown straight to the
            // caller instead of being carried in the returned task.
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            return Task.FromResult(this.Volume);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.Volume))]
        public async Task SetVolumeAsync(ItemId item, int newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // The comparison runs before the assignment, so it sees the old value. Setting 666
            // over 666 stores it and returns without notifying anyone.
            bool isSet = (newValue != this.Volume);
            this.Volume = newValue;
            if (!isSet)
            {
                return;
            }

            // All items share one Volume, so subscribers for any supported item are notified, not
            // only those for the item passed in. The query is lazy and reads _eventHandlers across
            // each await below, so the dictionary must not change until the loop ends.
            var eventInfoList = this._eventHandlers.Values
                .Where(v => this.IsItemIdMatched(v.Item) && (v.EventName == nameof(IAudioCommodity.VolumeChanged)));
            foreach (var eventInfo in eventInfoList)
            {
                await eventInfo.EventHandler.SafeInvokeAsync(this, new VolumeChangedArgs(this.Volume));
            }
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.AddEvent, nameof(IAudioCommodity.VolumeChanged))]
        public Task<CommodityEventSubscriptionId> AddVolumeChangedEventAsync(ItemId item, IObserver<EventArgs> observer, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                return Task.FromException<CommodityEventSubscriptionId>(new NotSupportedException($"Invalid Item: {item}"));
            }
            CommodityEventSubscriptionId subscriptionId = CommodityEventSubscriptionId.New();
            // The sender is dropped, and the observer receives only the args that SetVolumeAsync
            // passes.
            this._eventHandlers[subscriptionId] = new EventSubscriptionInfo(item, nameof(IAudioCommodity.VolumeChanged), (s, a) => observer.OnNext(a));

            return Task.FromResult(subscriptionId);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.RemoveEvent, nameof(IAudioCommodity.VolumeChanged))]
        public Task RemoveVolumeChangedEventAsync(CommodityEventSubscriptionId subscription, CancellationToken ct)
        {
            // Lookup uses the id alone, so any entry is removed whatever its event name. An
            // unknown id yields a faulted task, not a direct throw.
            if (!this._eventHandlers.Remove(subscription))
            {
                return Task.FromException(new ArgumentException("Invalid Event Subscription identifier"));
            }
            return Task.CompletedTask;
        }
    }
}
