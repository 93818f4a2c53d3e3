/*
 * A thread-safe cache that keeps, per key, a timestamped list of row id and datatype pairs. Update
 * stores clones of the pairs, and Get hands back fresh clones filtered by item id. An entry older
 * than the caller's maximum age counts as missing. Every failure is logged, and Get then returns
 * an empty list, the same result as a miss.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common;

public sealed class DatatypeAndRowIdCache<TDatatype, TKey> : DebugExProperty
    where TDatatype : IDatatypeItem, ICloneable
    where TKey : class
{
    private const string LogHeader = "CACHE: ";

    /// <summary>
    /// Each value is replaced as a whole by Update and never changed in place; readers get clones
    /// built from it.
    /// </summary>
    private readonly ConcurrentDictionary<TKey, CacheElement> _cache = [];
    private readonly IDtpLog _log;

    public DatatypeAndRowIdCache(IDtpLog log) : base(log)
    {
        _log = log;
    }

    public void Update(TKey key, List<(long rowId, TDatatype datatype)> items)
    {
        try
        {
            // Get the timestamp of this attempt.
            DateTimeOffset newElementTimestamp = DateTimeOffset.UtcNow;
            // Cloning here means later changes to the caller's datatype objects do not reach the
            // cached copy.
            List<(long rowId, TDatatype datatype)> newItems = items.Select(CloneRowIdDatatypePair).ToList();
            CacheElement newElement = new(newElementTimestamp, newItems);

            // An older write cannot overwrite a newer one: if thread B stamped 12:00:00.200 and
            // stored first, thread A stamped 12:00:00.100 keeps B's element. Equal timestamps let
            // the new element win.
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

    public List<(long rowId, TDatatype datatype)> Get(TKey key, ItemId itemId, TimeSpan maximumAge)
    {
        try
        {
            // Any negative age, including Timeout.InfiniteTimeSpan, means no age limit.
            if (maximumAge.Ticks < 0)
                maximumAge = TimeSpan.MaxValue;

            // Using MinValue for an unlimited age avoids UtcNow minus TimeSpan.MaxValue, which
            // would fall below the DateTimeOffset range and throw. With a 5 s limit at 12:00:05,
            // the minimum is 12:00:00.
            DateTimeOffset minimumTimestamp = maximumAge == TimeSpan.MaxValue
                ? DateTimeOffset.MinValue
                : DateTimeOffset.UtcNow - maximumAge;

            if (!_cache.TryGetValue(key, out CacheElement? element))
            { // Not in cache.
                _log.Trace($"{LogHeader}datatype {key} not found.");
                return [];
            }

            // The comparison is strict, so an entry stamped exactly at the minimum is still
            // served.
            if (element.Timestamp < minimumTimestamp)
            {
                _log.Trace($"{LogHeader}Value for {key} is too old. " +
                           $"Maximum age is {maximumAge.TotalMilliseconds} ms.");
                return [];
            }

            if (itemId.IsAll)
                return element.Items.Select(CloneRowIdDatatypePair).ToList();

            // Only pairs whose datatype has the requested ItemId are returned, each cloned; no
            // match gives an empty list.
            List<(long rowId, TDatatype datatype)> items = 
                element.Items.Where(o => o.datatype.ItemId == itemId).Select(CloneRowIdDatatypePair).ToList();

            if (items.Count == 0)
                _log.Trace($"{LogHeader}no matching \"{itemId}\" item found for datatype {key}.");

            return items;
        }
        catch (Exception ex)
        {
            string msg = $"{LogHeader}Unable to retrieve information for {key}!";
            // Any exception, including a failed Clone cast, ends up here and is logged, and the
            // caller gets an empty list.
            _log.Error(msg).Trace(ex, msg);
            return [];
        }
    }

    /// <summary>
    /// Clones the datatype, but not the rowId.
    /// </summary>
    private static (long rowId, TDatatype datatype) CloneRowIdDatatypePair((long rowId, TDatatype datatype) o)
    {
        (long i, TDatatype datatype) = o;
        // The row id is a value type and is copied as is; only the datatype is cloned and cast
        // back, which throws if Clone returns another type.
        return (i, (TDatatype)datatype.Clone());
    }

    /// <summary>
    /// Holds one key's snapshot and the time Update began building it, which both the newer-wins
    /// rule and the age check use.
    /// </summary>
    [SuppressMessage("MicrosoftCodeAnalysisCorrectness", "RS1035:Do not use APIs banned for analyzers",
        Justification = $"This code user does not use {nameof(Environment.StackTrace)} in analyzers.")]
    private record CacheElement(DateTimeOffset Timestamp, List<(long rowId, TDatatype datatype)> Items);
}
