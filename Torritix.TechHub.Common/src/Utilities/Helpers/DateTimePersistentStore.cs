/*
 * Reads and writes DateTime values by key in an injected persistent store. Every access goes
 * through one static lock that all instances share, even when they wrap different stores. Failures
 * never reach the caller: they are logged, and reads fall back to the default DateTime.
 */
using System;

using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
  public class DateTimePersistentStore
  {
    private readonly IDtpLog           _log;
    private readonly IPersistentStore  _persistentStore;

    private static readonly object _dataPersistentStoreLock = new object();

    private const           string     DateTimePersistentStoreErrorMsg = "Exception occurs in DateTimePersistentStore";

    public DateTimePersistentStore(IDtpLog log, IPersistentStore persistentStore)
    {
      _log = log;
      _persistentStore = persistentStore;
    }
      
    /// <summary>
    /// Returns default(DateTime), that is DateTime.MinValue, when the key is absent, the typed read
    /// fails or an exception occurs, so callers cannot tell a missing value from a stored minimum.
    /// </summary>
    public DateTime GetTimeInfo(string key)
    {
      try
      {
        lock (_dataPersistentStoreLock)
        {
          if (_persistentStore.ContainsKey(key))
          {
            var (successGet, lastGetTime) = _persistentStore.TryGetValue<DateTime>(key);

            if (successGet == true)
            {
              _log.Trace($"{nameof(GetTimeInfo)}: Last collecting time is {lastGetTime}");

              return lastGetTime!;
            }
          }
        }
      }
      catch (Exception ex)
      {
        _log.Error(ex, DateTimePersistentStoreErrorMsg).
              Debug(ex, @$"Accessing {key} from persistent store.");
      }
      return default;
    }
      

    public void SetTimeInfo(string key, DateTime timeInfo)
    {
      try
      {
        lock (_dataPersistentStoreLock)
        {
          // Any existing entry is removed before SetValue is called; a false return from SetValue
          // is only traced, not reported.
          if (_persistentStore.ContainsKey(key))
          {
            _persistentStore.Remove(key);
          }
          if (!_persistentStore.SetValue(key, timeInfo))
          {
            _log.Trace(@$"SetTimeInfo: Failed to set value of {key} to persistent store.");
          }
        }
      }
      catch (Exception ex)
      {
        _log.Error(ex, DateTimePersistentStoreErrorMsg).
              Debug(ex, @$"Accessing {key} from persistent store.");
      }
    }
      
  }
}
