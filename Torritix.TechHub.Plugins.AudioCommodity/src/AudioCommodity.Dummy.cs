/*
 * Backs the remaining test properties of IAudioCommodity with plain get and set pairs over private
 * fields: a TimeSpan, a nullable TimeSpan, a name, string and byte arrays, enum and int sequences,
 * a string dictionary, an AudioInfo and a JArray. Each setter checks the item against
 * SupportedItemId, replaces the field and raises no event. All items share one field per property,
 * so a value set for one supported item is read back for every other.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Torritix.TechHub.Commodity.Test;
    using Torritix.TechHub.Common.PluginInterfaces.Commodity;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Newtonsoft.Json.Linq;
    using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCommoditySupport;

    public partial class AudioCommodity
    {
        /// <summary>
        /// There is no item check here, so any ItemId, supported or not, reads the shared value.
        /// The same holds for the TimeSpan?, name, string-array and byte-array getters below.
        /// </summary>
        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestTimeSpan), AllowConcurrentCalls = true)]
        public Task<TimeSpan> GetTestTimeSpanAsync(ItemId item, CancellationToken ct)
        {
            return Task.FromResult(this.MyTimeSpan);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestTimeSpan))]
        public async Task SetTestTimeSpanAsync(ItemId item, TimeSpan newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            this.MyTimeSpan = newValue;
            // This await of an already-finished task only makes the method async. Because of that,
            // the NotSupportedException above reaches the caller inside the returned task rather
            // than as a direct throw. The same applies to every setter in this file.
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestTimeSpanNull), AllowConcurrentCalls = true)]
        public Task<TimeSpan?> GetTestTimeSpanNullAsync(ItemId item, CancellationToken ct)
        {
            // MyTimeSpanNull starts as null, and a stored null comes back as a completed task
            // holding null, not as an error.
            return Task.FromResult(this.MyTimeSpanNull);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestTimeSpanNull))]

        public async Task SetTestTimeSpanNullAsync(ItemId item, TimeSpan? newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // null is accepted and stored as given.
            this.MyTimeSpanNull = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.AudioName), AllowConcurrentCalls = true)]
        public Task<string> GetAudioNameAsync(ItemId item, CancellationToken ct)
        {
            return Task.FromResult(this.AudioName);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.AudioName))]
        public async Task SetAudioNameAsync(ItemId item, string newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // No null or empty check is made, so whatever string arrives becomes the name read by
            // every item.
            this.AudioName = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestStrings), AllowConcurrentCalls = true)]
        public Task<string[]> GetTestStringsAsync(ItemId item, CancellationToken ct)
        {
            // The stored array reference is handed back, so element changes made through it show
            // up in later reads.
            return Task.FromResult(this.TestStrings);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestStrings))]
        public async Task SetTestStringsAsync(ItemId item, string[] newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // The whole array is replaced, not merged; e.g. setting ["X"] over ["Test1", "Test2"]
            // leaves only "X".
            this.TestStrings = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestBytes), AllowConcurrentCalls = true)]
        public Task<byte[]> GetTestBytesAsync(ItemId item, CancellationToken ct)
        {
            return Task.FromResult(this.TestBytes);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestBytes))]
        public async Task SetTestBytesAsync(ItemId item, byte[] newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }
            // As with TestStrings, the caller's array becomes the stored one.
            this.TestBytes = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestListEnum), AllowConcurrentCalls = true)]
        public Task<IEnumerable<OnOff>> GetTestListEnumAsync(ItemId item, CancellationToken ct)
        {
            // From here on the getters check the item. They are not async, so an unsupported item
            // makes the call itself throw instead of returning a faulted task.
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            return Task.FromResult(this.EnumList);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestListEnum))]
        public async Task SetTestListEnumAsync(ItemId item, IEnumerable<OnOff> newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // The sequence is stored as given. If a deferred query is passed, it is enumerated
            // afresh each time a reader walks it.
            this.EnumList = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestListInt), AllowConcurrentCalls = true)]
        public Task<List<int>> GetTestListIntAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            return Task.FromResult(this.IntList);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestListInt))]
        public async Task SetTestListIntAsync(ItemId item, List<int> newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // The list reference is replaced wholesale. Changes the caller later makes to that
            // list are visible in later reads.
            this.IntList = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestDictionary), AllowConcurrentCalls = true)]
        public Task<Dictionary<string, string>> GetTestDictionaryAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            return Task.FromResult(this.String2StringDict);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestDictionary))]
        public async Task SetTestDictionaryAsync(ItemId item, Dictionary<string, string> newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // The whole dictionary is replaced. Setting { "key1": "x" } drops "key2" as well as
            // changing "key1".
            this.String2StringDict = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestAudioInfo), AllowConcurrentCalls = true)]
        public Task<AudioInfo> GetTestAudioInfoAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // This object was filled once in the constructor, so its Volume, Muted and other
            // copies show the starting values, not those written later by the individual setters.
            return Task.FromResult(this.TestAudioInfo);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestAudioInfo))]
        public async Task SetTestAudioInfoAsync(ItemId item, AudioInfo newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // Replacing it leaves Volume, Muted and the other individual fields untouched. Setting
            // those fields likewise never updates this object.
            this.TestAudioInfo = newValue;
            await Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Get, nameof(IAudioCommodity.TestJArray), AllowConcurrentCalls = true)]
        public Task<JArray> GetTestJArrayAsync(ItemId item, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            return Task.FromResult(this.TestJArray);
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.Set, nameof(IAudioCommodity.TestJArray))]
        public async Task SetTestJArrayAsync(ItemId item, JArray newValue, CancellationToken ct)
        {
            if (!this.IsItemIdMatched(item))
            {
                throw new NotSupportedException($"Invalid Item: {item}");
            }

            // Stored as given, and elements may mix types, as the default of strings followed by
            // numbers does.
            this.TestJArray = newValue;
            await Task.CompletedTask;
        }
    }
}
