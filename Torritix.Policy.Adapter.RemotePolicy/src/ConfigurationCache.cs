using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    /// <summary>
    /// Defines the <see cref="ConfigurationCache" />.
    /// </summary>
    public class ConfigurationCache : IConfigurationCache
    {
        /// <summary>
        /// Defines the _CachePersistence.
        /// </summary>
        private readonly ICachePersistence _CachePersistence;

        /// <summary>
        /// Defines the _Log.
        /// </summary>
        private readonly ILog _Log = null;

        /// <summary>
        /// Defines the _ResettableTimer.
        /// </summary>
        private readonly IResettableTimer _ResettableTimer = null;

        /// <summary>
        /// Defines the _ReadTimeout.
        /// </summary>
        private readonly int _ReadTimeout = 5000;

        /// <summary>
        /// Defines the _WriteTimeout.
        /// </summary>
        private readonly int _WriteTimeout = 5000;

        /// <summary>
        /// Defines the _childInfoSemaphore.
        /// </summary>
        private readonly SemaphoreSlim _childInfoSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Defines the _configInfoSemaphore.
        /// </summary>
        private readonly SemaphoreSlim _configInfoSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Defines the _saveSemaphore.
        /// </summary>
        private readonly SemaphoreSlim _saveSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Defines the _AutoSaveTimerInterval.
        /// </summary>
        private readonly int _AutoSaveTimerInterval = 1000;

        /// <summary>
        /// Defines the _AutoSaveCancelationTimeoutInMilliseconds.
        /// </summary>
        private readonly int _AutoSaveCancelationTimeoutInMilliseconds = 30000;

        /// <summary>
        /// Defines the _ChildInfoData.
        /// </summary>
        private Dictionary<string, ChildInfo> _ChildInfoData = new Dictionary<string, ChildInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Defines the _ConfigurationInfoData.
        /// </summary>
        private Dictionary<string, ConfigurationInfo> _ConfigurationInfoData = new Dictionary<string, ConfigurationInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Defines the isModified.
        /// </summary>
        private bool isModified;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationCache"/> class.
        /// </summary>
        /// <param name="cachePersistence">The cachePersistence<see cref="ICachePersistence"/>.</param>
        /// <param name="log">The log<see cref="ILog"/>.</param>
        public ConfigurationCache(ICachePersistence cachePersistence, ILog log)
        {
            // The timer calls AutoSaveCache once 1000 ms have passed without a restart, so a burst
            // of changes leads to a single save.
            _Log = log;
            _CachePersistence = cachePersistence ?? throw new ArgumentNullException(nameof(cachePersistence));
            _ResettableTimer = new ResettableTimer(() => { AutoSaveCache(); }, _AutoSaveTimerInterval, _Log);
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsModified.
        /// </summary>
        public bool IsModified
        {
            get { return isModified; }
            set
            {
                // Setting true starts the timer again, and every further write pushes the save
                // back. Setting false only clears the flag and does not stop a running timer.
                isModified = value;
                _Log?.Debug($"{nameof(IsModified)} - Is Cache modified? {isModified}");

                if (isModified)
                {
                    if (_ResettableTimer.IsRunning)
                    {
                        _Log?.Debug($"{nameof(IsModified)} - Timer was already active. Resetting timer values for auto-save.");
                    }
                    else
                    {
                        _Log?.Debug($"{nameof(IsModified)} - Timer was not active. Starting a new timer for auto-save.");
                    }

                    _ResettableTimer.StartTimer();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Initialized.
        /// </summary>
        public bool Initialized { get; private set; }


        /// <summary>
        /// The DoesPathExist.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        /// <exception cref="System.InvalidOperationException">Not initialized.</exception>
        public bool DoesPathExist(string path)
        {
            // Null is rejected here because dictionary lookups throw on a null key. The lookup
            // ignores case and takes no lock, so callers such as GetChildren must already hold the
            // child semaphore.
            if (path == null)
            {
                throw new System.InvalidOperationException($"{nameof(DoesPathExist)} - Path cannot be null.");
            }

            return _ChildInfoData.ContainsKey(path);
        }

        /// <summary>
        /// The GetAllChildInfoKeys.
        /// </summary>
        /// <returns>The <see cref="IEnumerable{string}"/>.</returns>
        public IEnumerable<string> GetAllChildInfoKeys()
        {
            // Keys are copied into a list while the lock is held, so callers can enumerate it
            // after release without racing writers.
            IEnumerable<string> result = null;
            ExecuteWithSemaphore<ChildInfo>(_childInfoSemaphore, _ReadTimeout, () => { result = _ChildInfoData.Keys.ToList(); }, nameof(GetAllChildInfoKeys));
            return result;
        }

        /// <summary>
        /// The GetChildren.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <returns>The <see cref="IEnumerable{string}"/>.</returns>
        public IEnumerable<string> GetChildren(string path)
        {
            IEnumerable<string> result = null;
            ExecuteWithSemaphore<ChildInfo>(_childInfoSemaphore, _ReadTimeout, () =>
            {
                if (!DoesPathExist(path))
                {
                    _Log?.Warning("GetChildren - Unable to retrieve children for path: " + path);
                    return;
                }

                // This returns the stored collection itself rather than a copy, so later use of it
                // happens outside the lock. A missing path returns null.
                result = _ChildInfoData[path].ChildKeyValues;
            }, nameof(GetChildren));

            return result;
        }

        /// <summary>
        /// The GetConfigurationInfoKeys.
        /// </summary>
        /// <returns>The <see cref="IEnumerable{string}"/>.</returns>
        public IEnumerable<string> GetConfigurationInfoKeys()
        {
            IEnumerable<string> result = null;
            ExecuteWithSemaphore<ConfigurationInfo>(_configInfoSemaphore, _ReadTimeout, () => { result = _ConfigurationInfoData.Keys.ToList(); }, nameof(GetConfigurationInfoKeys));
            return result;
        }

        /// <summary>
        /// The AddConfigurationInfo.
        /// </summary>
        /// <param name="key">The key<see cref="string"/>.</param>
        /// <param name="value">The value<see cref="ConfigurationInfo"/>.</param>
        public void AddConfigurationInfo(string key, ConfigurationInfo value)
        {
            // Adding overwrites any existing key without checking. It does not set IsModified;
            // callers must do that to trigger an auto-save.
            ExecuteWithSemaphore<ConfigurationInfo>(_configInfoSemaphore, _WriteTimeout, () => { _ConfigurationInfoData[key] = value; }, nameof(AddConfigurationInfo));
        }

        /// <summary>
        /// The AddChildInfo.
        /// </summary>
        /// <param name="key">The key<see cref="string"/>.</param>
        /// <param name="value">The value<see cref="ChildInfo"/>.</param>
        public void AddChildInfo(string key, ChildInfo value)
        {
            ExecuteWithSemaphore<ChildInfo>(_childInfoSemaphore, _WriteTimeout, () => { _ChildInfoData[key] = value; }, nameof(AddChildInfo));
        }

        /// <summary>
        /// The GetConfigInfo.
        /// </summary>
        /// <param name="key">The key<see cref="string"/>.</param>
        /// <returns>The <see cref="ConfigurationInfo"/>.</returns>
        public ConfigurationInfo GetConfigInfo(string key)
        {
            ConfigurationInfo result = null;
            ExecuteWithSemaphore<ConfigurationInfo>(_configInfoSemaphore, _ReadTimeout, () =>
            {
                // A missing key returns null and logs a warning; it does not throw.
                if (!_ConfigurationInfoData.TryGetValue(key, out result))
                {
                    _Log?.Warning("GetConfigInfo - Unable to retrieve ConfigurationInfo for key: " + key);
                }
            }, nameof(GetConfigInfo));

            return result;
        }

        /// <summary>
        /// The GetChildInfo.
        /// </summary>
        /// <param name="key">The key<see cref="string"/>.</param>
        /// <returns>The <see cref="ChildInfo"/>.</returns>
        public ChildInfo GetChildInfo(string key)
        {
            ChildInfo result = null;
            ExecuteWithSemaphore<ChildInfo>(_childInfoSemaphore, _ReadTimeout, () =>
            {
                if (!_ChildInfoData.TryGetValue(key, out result))
                {
                    _Log?.Warning("GetChildInfo - Unable to retrieve ChildInfo for key: " + key);
                }
            }, nameof(GetChildInfo));

            return result;
        }


        /// <summary>
        /// Load Data from Policy Cache file.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task LoadFromPersistentMediaAsync(CancellationToken cancellationToken)
        {
            try
            {
                _Log?.Debug($"{nameof(LoadFromPersistentMediaAsync)} - loading data from cache.");

                // The two loads run at the same time; they use separate semaphores, so neither
                // waits on the other.
                var loadChildTask = LoadChildInfoAsync(cancellationToken);
                var loadConfigTask = LoadConfigurationInfoAsync(cancellationToken);

                // A failure or timeout in either load is swallowed. It leaves Initialized false,
                // and the dictionaries may be partly replaced, or set to null if a read returns
                // null.
                await Task.WhenAll(loadChildTask, loadConfigTask);

                Initialized = true;
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, $"{nameof(LoadFromPersistentMediaAsync)} - Exception thrown while loading from cache.");
                Initialized = false;
            }
        }

        /// <summary>
        /// Save Data to Policy Cache file.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task SaveToPersistentMediaAsync(CancellationToken cancellationToken)
        {
            try
            {
                // An explicit save stops a pending auto-save so the same data is not written
                // twice.
                if (_ResettableTimer.IsRunning)
                {
                    _ResettableTimer.StopTimer();
                    _Log?.Debug($"{nameof(SaveToPersistentMediaAsync)} - timer was active while {nameof(SaveToPersistentMediaAsync)} was called. Timer is being canceled.");
                }

                _Log?.Debug($"{nameof(SaveToPersistentMediaAsync)} - saving data to cache.");

                var saveChildTask = SaveChildInfoAsync(cancellationToken);
                var saveConfigTask = SaveConfigurationInfoAsync(cancellationToken);

                await Task.WhenAll(saveChildTask, saveConfigTask);

                // The flag is cleared only after both writes succeed. Any change made during the
                // save is also cleared, unless it restarted the timer in the meantime.
                IsModified = false;
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, $"{nameof(SaveToPersistentMediaAsync)} - Exception thrown while save to cache.");
                throw;
            }
        }

        /// <summary>
        /// The LoadChildInfoAsync.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task LoadChildInfoAsync(CancellationToken cancellationToken)
        {
            await ExecuteWithSemaphoreAsync<ChildInfo>(_childInfoSemaphore, _ReadTimeout, async ct =>
            {
                _ChildInfoData = await _CachePersistence.ReadChildInfoAsync(ct);
            }, cancellationToken, nameof(LoadChildInfoAsync));
        }

        /// <summary>
        /// The LoadConfigurationInfoAsync.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task LoadConfigurationInfoAsync(CancellationToken cancellationToken)
        {
            await ExecuteWithSemaphoreAsync<ConfigurationInfo>(_configInfoSemaphore, _ReadTimeout, async ct =>
            {
                _ConfigurationInfoData = await _CachePersistence.ReadConfigInfoAsync(ct);
            }, cancellationToken, nameof(LoadConfigurationInfoAsync));
        }

        /// <summary>
        /// The SaveChildInfoAsync.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task SaveChildInfoAsync(CancellationToken cancellationToken)
        {
            await ExecuteWithSemaphoreAsync<ChildInfo>(_childInfoSemaphore, _WriteTimeout, async ct =>
            {
                await _CachePersistence.SaveChildInfoAsync(_ChildInfoData, ct);
            }, cancellationToken, nameof(SaveChildInfoAsync));
        }

        /// <summary>
        /// The SaveConfigurationInfoAsync.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task SaveConfigurationInfoAsync(CancellationToken cancellationToken)
        {
            await ExecuteWithSemaphoreAsync<ConfigurationInfo>(_configInfoSemaphore, _WriteTimeout, async ct =>
            {
                await _CachePersistence.SaveConfigInfoAsync(_ConfigurationInfoData, ct);
            }, cancellationToken, nameof(SaveConfigurationInfoAsync));
        }

        /// <summary>
        /// The ExecuteWithSemaphore.
        /// </summary>
        /// <typeparam name="T">.</typeparam>
        /// <param name="semaphore">The semaphore<see cref="SemaphoreSlim"/>.</param>
        /// <param name="timeout">The timeout<see cref="int"/>.</param>
        /// <param name="action">The action<see cref="Action"/>.</param>
        /// <param name="methodName">The methodName<see cref="string"/>.</param>
        /// <exception cref="TimeoutException">Timeout exception.</exception>
        private void ExecuteWithSemaphore<T>(SemaphoreSlim semaphore, int timeout, Action action, string methodName) where T : class
        {
            // Waiting is bounded at 5000 ms. On timeout it throws TimeoutException without running
            // the action and without releasing, because the semaphore was never taken.
            if (!semaphore.Wait(timeout))
            {
                string message = "Timeout waiting for lock in " + methodName + ".";
                _Log?.Error(methodName + " - " + message);
                throw new TimeoutException(message);
            }

            try
            {
                action();
            }
            catch (Exception ex)
            {
                _Log?.Error(methodName + " - Error during " + typeof(T).Name + " operation", ex);
                throw;
            }
            finally
            {
                // Release happens only after a successful Wait, so the count always goes back to
                // 1.
                semaphore.Release();
            }
        }

        /// <summary>
        /// The ExecuteWithSemaphoreAsync.
        /// </summary>
        /// <typeparam name="T">.</typeparam>
        /// <param name="semaphore">The semaphore<see cref="SemaphoreSlim"/>.</param>
        /// <param name="timeout">The timeout<see cref="int"/>.</param>
        /// <param name="operation">The operation<see cref="Func{CancellationToken, Task}"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <param name="methodName">The methodName<see cref="string"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        /// <exception cref="TimeoutException">Timeout exception.</exception>
        private async Task ExecuteWithSemaphoreAsync<T>(SemaphoreSlim semaphore, int timeout, Func<CancellationToken, Task> operation, CancellationToken cancellationToken, string methodName) where T : class
        {
            // A cancelled token throws OperationCanceledException from WaitAsync before the lock
            // is taken, so finally is never reached and no release happens.
            if (!await semaphore.WaitAsync(timeout, cancellationToken))
            {
                var message = "Timeout waiting for lock in " + methodName + ".";
                _Log?.Error(methodName + " - " + message);
                throw new TimeoutException(message);
            }

            try
            {
                await operation(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _Log?.Error(methodName + " - Error during " + typeof(T).Name + " operation", ex);
                throw;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// The AutoSaveCache.
        /// </summary>
        private void AutoSaveCache()
        {
            // The save gets 30 s before it is cancelled. The source is never disposed, and the
            // task is fire-and-forget, so its exceptions are not observed.
            var cts = new CancellationTokenSource();
            cts.CancelAfter(_AutoSaveCancelationTimeoutInMilliseconds);
            _ = Task.Run(async () => { await AutoSaveCacheAsync(cts.Token); }, cts.Token);
        }

        /// <summary>
        /// The AutoSaveCacheAsync.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        private async Task AutoSaveCacheAsync(CancellationToken cancellationToken)
        {
            _Log?.Debug($"{nameof(AutoSaveCacheAsync)} - timer was elapsed. Trying to get critical section and save.");

            // The save semaphore allows one auto-save at a time. A second one that waits longer
            // than 5000 ms fails with TimeoutException.
            await ExecuteWithSemaphoreAsync<ChildInfo>(_saveSemaphore, _WriteTimeout, async ct =>
            {
                // If the cache changed while this was waiting for the lock, the save is skipped;
                // the restarted timer will save the newer data later.
                if (_ResettableTimer.IsRunning)
                {
                    _Log?.Debug($"{nameof(AutoSaveCacheAsync)} - someone modified the cache while waiting for critical section. Waiting for the timer to reset again.");
                    return;
                }

                // This goes through the public save path, so the timer is stopped and IsModified
                // is cleared when the save succeeds.
                await SaveToPersistentMediaAsync(ct);
            }, cancellationToken, nameof(AutoSaveCacheAsync));
        }
    }
}
