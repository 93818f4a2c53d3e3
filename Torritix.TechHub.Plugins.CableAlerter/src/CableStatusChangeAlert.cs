using System;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Represents data persistent store.
/// </summary>
public interface ICableInfoPersistentStore
{
    /// <summary>
    /// Gets the last stored cable info.
    /// </summary>
    /// <returns>The last stored cable info in a string format or null if not set or exception occurs.</returns>
    string GetCableInfo();

    /// <summary>
    /// Stores the cable info.
    /// </summary>
    /// <param name="storedInfo">The cable info to store.</param>
    /// <returns>true if succeed; false otherwise, including exception.</returns>
    bool SetCableInfo(string storedInfo);
}

/// <summary>
/// Represents the data persistent store.
/// </summary>
public class CableInfoPersistentStore : ICableInfoPersistentStore
{
    private const string CableInfoKeyName = "LastCableInfo";
    /// <summary>
    /// The lock is static, so every instance in the process serializes its reads and writes to the
    /// key, even instances built over different stores.
    /// </summary>
    private static readonly object _dataPersistentStoreLock = new();

    private readonly IDtpLog _log;
    private readonly IPersistentStore _persistentStore;

    /// <summary>
    /// Initializes a new instance of the <see cref="CableInfoPersistentStore"/> class.
    /// </summary>
    /// <param name="log">The log to be used.</param>
    /// <param name="persistentStore">The persistentStore to be used.</param>
    public CableInfoPersistentStore(IDtpLog log, IPersistentStore persistentStore)
    {
        _log = log;
        _persistentStore = persistentStore;
    }

    /// <summary>
    /// Gets the last stored cable info.
    /// </summary>
    /// <returns>The last stored cable info in a string format or null if not set or exception occurs.</returns>
    public string GetCableInfo()
    {
        try
        {
            lock (_dataPersistentStoreLock)
            {
                // The key check and the read run under the same lock, so a concurrent SetCableInfo
                // cannot remove the key between them.
                if (_persistentStore.ContainsKey(CableInfoKeyName))
                {
                    var (retrieved, storedInfo) = _persistentStore.TryGetValue<string>(CableInfoKeyName);
                    if (retrieved)
                    {
                        _log.Trace($"GetCableInfo: Last collecting data is {storedInfo}");
                        return storedInfo;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception occurs in GetCableInfo")
                .Debug(ex, "Accessing LastCableInfo from persistent store.");
        }

        // A missing key, a failed TryGetValue and an exception all return null, so callers cannot
        // tell them apart.
        return null;
    }

    /// <summary>
    /// Stores the cable info.
    /// </summary>
    /// <param name="storedInfo">The cable info to store.</param>
    /// <returns>true if succeed; false otherwise, including exception.</returns>
    public bool SetCableInfo(string storedInfo)
    {
        try
        {
            lock (_dataPersistentStoreLock)
            {
                // The existing entry is removed before writing, so the value written next is the
                // only one kept under the key. If SetValue then fails or throws, the old value is
                // already gone, and GetCableInfo returns null rather than the old value.
                if (_persistentStore.ContainsKey(CableInfoKeyName))
                {
                    _persistentStore.Remove(CableInfoKeyName);
                }

                _log.Trace($"SetCableInfo: Last collecting data is {storedInfo}");
                // The store's own result is passed back, so false can mean the store refused the
                // write without any exception being thrown.
                return _persistentStore.SetValue(CableInfoKeyName, storedInfo);
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception occurs in GetCableInfo")
                .Debug(ex, "Accessing LastCableInfo from persistent store.");
        }

        // Reached only when an exception was caught. The failure has been logged and is not
        // rethrown.
        return false;
    }
}
