/*
 * A thread-safe cache that keeps, per key, a timestamped list of datatype items. Update stores
 * clones of the given items. Get returns items for one item id, or clones of all items when IsAll
 * is set. Entries older than the caller's maximum age count as missing, and errors are logged and
 * give an empty list.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common;

public sealed class DatatypeCache<TDatatype, TKey> : DebugExProperty
    where TDatatype : IDatatypeItem, ICloneable
    where TKey : class
{
    private const string LogHeader = "CACHE: ";

    private readonly ConcurrentDictionary<TKey, CacheElement> _cache = [];
    private readonly IDtpLog _log;

    public DatatypeCache(IDtpLog log) : base(log)
    {
        _log = log;
    }

    public void Update(TKey key, List<TDatatype> items)
    {
        try
        {
            // Get the timestamp of this attempt.
            DateTimeOffset newElementTimestamp = DateTimeOffset.UtcNow;
            // Cloning keeps later changes to the caller's objects out of the cache.
            List<TDatatype> newItems = items.Select(o => (TDatatype)o.Clone()).ToList();
            CacheElement newElement = new(newElementTimestamp, newItems);

            // The previous element stays if its timestamp is later than this call's, so a slower
            // writer cannot replace fresher data. With equal timestamps the new element replaces
            // it.
            _cache.AddOrUpdate(
                key,
                newElement,
                (_, prevValue) =>
                    // Fail if another thread already waited behind a DatatypeUpdateTimer
                    // and already refreshed the data within the time this thread has been waiting alone.
                    prevValue.Timestamp > newElementTimestamp ? prevValue : newElement
            );
        }
        catch (Exception ex)
        {
            string msg = $"{LogHeader} Unable to cache information for key {key}";
            _log.Error(msg).Trace(ex, msg);
        }
    }

    public List<TDatatype> Get(TKey key, ItemId itemId, TimeSpan maximumAge)
    {
        try
        {
            // Negative ages, including Timeout.InfiniteTimeSpan, are treated as no limit.
            if (maximumAge.Ticks < 0)
                maximumAge = TimeSpan.MaxValue;

            // MinValue stands for no limit because subtracting TimeSpan.MaxValue from UtcNow would
            // throw. A 2 s limit at 08:00:02 gives a minimum of 08:00:00.
            DateTimeOffset minimumTimestamp = maximumAge == TimeSpan.MaxValue
                ? DateTimeOffset.MinValue
                : DateTimeOffset.UtcNow - maximumAge;

            if (!_cache.TryGetValue(key, out CacheElement? element))
            { // Not in cache.
                _log.Trace($"{LogHeader}datatype {key} not found.");
                return [];
            }

            // Strictly older entries are rejected; one stamped exactly at the minimum is returned.
            if (element.Timestamp < minimumTimestamp)
            {
                _log.Trace($"{LogHeader}Value for {key} is too old. " +
                                 $"Maximum age is {maximumAge.TotalMilliseconds} ms.");
                return [];
            }

            // Requesting all items returns clones of every cached item in stored order.
            if (itemId.IsAll)
                return element.Items.Select(o => (TDatatype)o.Clone()).ToList();

            // The query is deferred and runs over the cached list when it is enumerated below.
            var items = element.Items.Where(o => o.ItemId == itemId);
            if (items.FirstOrDefault() is not null) 
                return items.ToList();
            
            // No item with this ItemId exists under the key, so the result is empty, the same as a
            // miss.
            _log.Trace($"{LogHeader}no matching \"{itemId}\" item found for datatype {key}.");
            return [];
        }
        catch (Exception ex)
        {
            string msg = $"{LogHeader}Unable to retrieve information for {key}!";
            // Errors are logged, and the caller gets an empty list instead of an exception.
            _log.Error(msg).Trace(ex, msg);
            return [];
        }
    }

    [SuppressMessage("MicrosoftCodeAnalysisCorrectness", "RS1035:Do not use APIs banned for analyzers",
        Justification = $"This code user does not use {nameof(Environment.StackTrace)} in analyzers.")]
    private record CacheElement(DateTimeOffset Timestamp, List<TDatatype> Items);
}
