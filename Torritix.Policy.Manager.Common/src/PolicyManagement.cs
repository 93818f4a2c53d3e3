/*
 * Merges the configuration providers of all discovered policy adapters into one IConfigurationRoot
 * and serves reads through a timed reader/writer lock. Initialize takes the ordered adapters,
 * keeps each non-null provider and subscribes to its reload tokens, so any provider change calls
 * RaiseChanged. RaiseChanged replaces the root reload token and fires PolicyUpdated. Each read
 * path waits up to 500 ms for any write lock to clear, then takes or extends the auto-release read
 * lock. Writers take the write lock by adapter id. Before Initialize there are no providers, so
 * reads find nothing and indexer writes throw.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Policy.Manager.Interfaces;
using Microsoft;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    public partial class PolicyManagement : IPolicyManagement, IConfigurationRoot, IDisposable
    {
        private readonly IAdapterDiscovery _AdapterDiscovery;
        private readonly ITimedReaderWriterLock _ReadWriteLock;
        private readonly ILog _Log;
        /// <summary>
        /// Created by Initialize and disposed in Dispose; it is null before Initialize, which
        /// Dispose checks for.
        /// </summary>
        private List<IDisposable> _changeTokenRegistrations; 

        /// <summary>
        /// Shared timeout for every read and write lock attempt made from this class.
        /// </summary>
        private readonly int _ReadWriteTimeoutInMilliseconds = 500;
        /// <summary>
        /// Order follows the adapter order from discovery, and GetConfiguration searches from the
        /// end, so a later provider's value wins.
        /// </summary>
        private readonly IList<IConfigurationProvider> _Providers = new List<IConfigurationProvider>();
        private ConfigurationReloadToken _changeToken = new ConfigurationReloadToken();
        /// <summary>
        /// Serializes Initialize with RaiseChanged, so a change raised while Initialize runs waits
        /// until it finishes.
        /// </summary>
        private readonly object _InitializationLock = new object();


        public PolicyManagement(IAdapterDiscovery adapterDiscovery, ITimedReaderWriterLock readWriteLock, ILog log)
        {
            IsInitialized = false;

            _Log?.Debug($"{nameof(PolicyManagement)} - Creating object.");

            _AdapterDiscovery = adapterDiscovery ?? throw new ArgumentNullException(nameof(adapterDiscovery));
            _ReadWriteLock = readWriteLock ?? throw new ArgumentNullException(nameof(readWriteLock));
            _Log = log;
                        
        }

        public bool IsInitialized { get; private set; }

        // Even though the interface can be used by many adapter models (some of the models aren't even driven off the configuration model)
        public event EventHandler PolicyUpdated;

        public void Initialize()
        {
            lock (_InitializationLock)
            {
                _Log?.Info($"{nameof(PolicyManagement)} - Initializing Policy Management System");

                // get all adapters
                IList<IPolicyAdapter> adapters = _AdapterDiscovery.GetAdapters();
                _Log?.Info($"{nameof(PolicyManagement)} - Adapters found: {adapters.Count()}.");

                _changeTokenRegistrations = new List<IDisposable>();

                foreach (IPolicyAdapter adapter in adapters)
                {
                    try
                    {
                        IConfigurationProvider provider = adapter.ConfigurationProvider;
                        if (provider == null)
                        {
                            _Log?.Warning($"{nameof(PolicyManagement)} - Configuration provider for adapter id: {adapter.AdapterId} is null.");
                            continue;
                        }
                        _Log?.Trace($"{nameof(PolicyManagement)} - Configuration provider found for adapter id: {adapter.AdapterId}.");
                        _Providers.Add(provider);

                        // we respond to all changed events across all configured adapters
                        _changeTokenRegistrations.Add(ChangeToken.OnChange(
                            () => provider.GetReloadToken(),
                            () => RaiseChanged()));
                    }
                    catch (Exception e)
                    {
                        // A failing adapter is logged and skipped, and the loop goes on with the
                        // rest.
                        _Log?.Warning(e, $"{nameof(PolicyManagement)} - Unable to retrieve or load configuration provider for adapter id: {adapter.AdapterId}.");
                    }
                }

                IsInitialized = true;

                _Log?.Info($"{nameof(PolicyManagement)} - Policy Management System initialized.");
            }
        }

        /// <summary>
        /// Runs on the thread pool and returns an empty list if the read lock is not obtained in
        /// time. The null check comes after the lock, so a null path throws only once locking has
        /// succeeded. GetChildren and GetSection take the read lock again, which only extends the
        /// hold. Each child's full Path is returned; for example, parent "A" with child "B" yields
        /// "A:B".
        /// </summary>
        public async Task<List<string>> GetChildKeysAsync(string parentPath, CancellationToken cancellationToken)
        {
            var results = new List<string>();
            var children = new List<IConfigurationSection>();
            await Task.Run(async () =>
            {
                _Log?.Debug($"{nameof(GetChildKeysAsync)} - Trying to acquire read lock. Path: {parentPath}.");
                if (!await _ReadWriteLock.TryGetReadLockAsync(_ReadWriteTimeoutInMilliseconds, cancellationToken))
                {
                    _Log?.Error($"{nameof(GetChildKeysAsync)} - Failed to acquire read lock.");
                    return;
                }

                if(parentPath == null)
                {
                    throw new InvalidOperationException($"{nameof(GetChildKeysAsync)} - Path cannot be null.");
                }
                
                if(parentPath == string.Empty)
                {
                    children = GetChildren().ToList();
                }
                else
                {
                    children.AddRange(GetSection(parentPath).GetChildren());   
                }

                foreach (var child in children)
                {
                    results.Add(child.Path);
                    _Log?.Debug($"{nameof(GetChildKeysAsync)} - Adding children key: {child.Path}.");
                }
            } , cancellationToken);

            return results;
        }

        /// <summary>
        /// Returns null when the read lock times out. Exists is true for a key that has a value or
        /// has children, so a key with only children gives IsKeyAvailable true and KeyValue null.
        /// </summary>
        public async Task<ConfigurationInfo> GetConfigValueAsync(string key, CancellationToken cancellationToken)
        {
            Requires.NotNullOrEmpty(key, nameof(key));

            ConfigurationInfo configInfo = null;
            await Task.Run(async () =>
            {
                _Log?.Debug($"{nameof(GetConfigValueAsync)} - Trying to acquire read lock. Key: {key}.");
                if (!await _ReadWriteLock.TryGetReadLockAsync(_ReadWriteTimeoutInMilliseconds, cancellationToken))
                {
                    _Log?.Error($"{nameof(GetConfigValueAsync)} - Failed to acquire read lock.");
                    return;
                }

                // An absent key yields info marked as not existing rather than an exception.
                var configuration = GetSection(key);
                configInfo = new ConfigurationInfo(configuration.Exists(), configuration.Value);
            }, cancellationToken);

            return configInfo;
        }

        public async Task<bool> TryGetWriteLockAsync(Guid adapterId, CancellationToken cancellationToken)
        {
            return  await _ReadWriteLock.TryGetWriteLockAsync(adapterId, _ReadWriteTimeoutInMilliseconds, cancellationToken);
        }

        public void ReleaseWriteLock(Guid adapterId)
        {
            _ReadWriteLock.ReleaseWriteLock(adapterId);
        }

        #region Implementation of IConfiguration

        public IEnumerable<IConfigurationProvider> Providers
        {
            get { return _Providers; }
        }

        public IChangeToken GetReloadToken()
        {
            return _changeToken;
        }

        /// <summary>
        /// Reads take the value from the highest-indexed provider that has the key. Writes go to
        /// every provider and take no lock.
        /// </summary>
        public string this[string key]
        {
            get { return GetConfiguration(_Providers, key); }
            set { SetConfiguration(_Providers, key, value); }
        }

        /// <summary>
        /// Merges root keys from all providers and drops case-insensitive duplicates, so the first
        /// spelling seen wins. Example: providers yielding "Log", then "log" and "Net", give
        /// sections Log and Net.
        /// </summary>
        public IEnumerable<IConfigurationSection> GetChildren()
        {
            AcquireReadLock();
            var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var children = new List<IConfigurationSection>();
            foreach (IConfigurationProvider provider in _Providers)
            {                
                foreach (string child in provider.GetChildKeys(Enumerable.Empty<string>(), string.Empty))
                {
                    if (keys.Add(child))
                    {
                        var section = GetSection(child);
                        children.Add(section);
                    }
                }
            }

            return children;
        }

        public IConfigurationSection GetRequiredSection(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            IConfigurationSection section = GetSection(key);
            if (section.Exists())
            {
                return section;
            }

            throw new InvalidOperationException($"Failed to grab section associated with the following key: {key}");
        }

        /// <summary>
        /// The read lock covers only creating the section. Values read through the section later
        /// come back through the indexer and take the lock again.
        /// </summary>
        public IConfigurationSection GetSection(string key)
        {
            AcquireReadLock();
            return new ConfigurationSection(this, key);
        }

        /// <summary>
        /// Loads every provider, then raises a single change; it takes no read lock.
        /// </summary>
        public void Reload()
        {
            foreach (IConfigurationProvider provider in _Providers)
            {
                provider.Load();
            }
            RaiseChanged();
        }

        /// <summary>
        /// The token is swapped before the old one fires, so a listener that re-registers from its
        /// callback gets the new token instead of the one already fired.
        /// </summary>
        private void RaiseChanged()
        {
            lock (_InitializationLock)
            {
                var previousToken = Interlocked.Exchange(ref _changeToken, new ConfigurationReloadToken());
                previousToken.OnReload();

                // don't like any of this old style event handling BUT we are adhering to the API
                // ... don't want to break backwards compatibility
                PolicyUpdated?.AsyncFireAndForget(this, EventArgs.Empty, CancellationToken.None, _Log);
            }
        }
        #endregion


        /// <summary>
        /// Example: if providers [P0, P1] both hold key "A", P1's value is returned; if none holds
        /// the key, the result is null.
        /// </summary>
        internal string GetConfiguration(IList<IConfigurationProvider> providers, string key)
        {           
            AcquireReadLock();

            for (int i = providers.Count - 1; i >= 0; i--)
            {
                IConfigurationProvider provider = providers[i];

                if (provider.TryGet(key, out string value))
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// Throws when there are no providers, which is the case before Initialize.
        /// </summary>
        internal void SetConfiguration(IList<IConfigurationProvider> providers, string key, string value)
        {
            if (providers.Count == 0)
            {
                throw new InvalidOperationException($"No configuration providers found!");
            }

            foreach (IConfigurationProvider provider in providers)
            {
                provider.Set(key, value);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the lock attempt completes and throws TimeoutException
        /// if the lock was not obtained within 500 ms. An exception inside the attempt arrives
        /// wrapped in an AggregateException by Task.WaitAll.
        /// </summary>
        private void AcquireReadLock()
        {
            bool lockAcquired = false;
            var task = Task.Run(async () => 
            {
                var result = await _ReadWriteLock.TryGetReadLockAsync(_ReadWriteTimeoutInMilliseconds, CancellationToken.None);
                return lockAcquired = result;
            });
            Task.WaitAll(task);

            if(!lockAcquired)
            {
                throw new TimeoutException($"Failed to acquire read lock.");
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Registrations are disposed first, so providers being disposed can no longer trigger
        /// RaiseChanged; only providers that implement IDisposable are disposed.
        /// </summary>
        public void Dispose()
        {
            if (_changeTokenRegistrations != null)
            {
                foreach (IDisposable registration in _changeTokenRegistrations)
                {
                    registration.Dispose();
                }
            }

            foreach (IConfigurationProvider provider in _Providers)
            {
                (provider as IDisposable)?.Dispose();
            }

        }

        #endregion
    }
}
