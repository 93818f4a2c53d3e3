/*
 * Mirrors a registry key tree under a fixed path into an in-memory dictionary of colon-separated
 * keys and serves it through the configuration provider interface. The constructor validates its
 * inputs, ensures the key exists and attaches a registry watcher. InitializeAsync loads the data
 * on a worker thread and, on success, creates a resettable timer whose callback runs the shared
 * reload action. Each watcher change notification restarts that timer, and the action reloads from
 * the registry and, if the key was found, swaps the reload token to notify listeners. Set writes
 * through to both the dictionary and the registry, and watcher errors rerun the key check and
 * watcher setup.
 */
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.Versioning;

namespace Torritix.Policy.Adapter.Intune;

[SupportedOSPlatform("windows")]
public class GroupPolicyConfigurationProvider : IGroupPolicyConfigurationProvider
{
    #region Private Fields
    /// <summary>
    /// Replaced wholesale by each successful load; Set adds entries to the current instance in
    /// place.
    /// </summary>
    private IDictionary<string, string> _groupPolicyData;
    /// <summary>
    /// Handed out by GetReloadToken and replaced by RaiseChanged.
    /// </summary>
    private ConfigurationReloadToken _changeToken = new ConfigurationReloadToken();
    private IRegistryWatcher? _registryWatcher;
    /// <summary>
    /// Created only when InitializeAsync succeeds; until then RegistryWatcher_Changed's
    /// null-conditional call does nothing.
    /// </summary>
    private IResettableTimer? _resettableTimer;
    /// <summary>
    /// Reload-and-notify step shared by the timer callback and the background key wait.
    /// </summary>
    private readonly Action _Action;
    private readonly IRegistryWrapper _RegistryWrapper;
    private readonly ILog? _Log;
    private readonly IRegistryTreeIterator _RegistryTreeIterator;
    private readonly string _GroupPolicyRegistryPath;
    /// <summary>
    /// Interval in milliseconds (1000 ms) passed to the resettable timer.
    /// </summary>
    private readonly int _RegistryMonitorInactivityInterval = 1000;
    private readonly object lockObject = new object();

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the GroupPolicyConfigurationProvider class.
    /// </summary>
    public GroupPolicyConfigurationProvider(IRegistryWrapper registryWrapper, string groupPolicyRegistryPath, ILog? log = null)
    {
        _RegistryWrapper = registryWrapper ?? throw new ArgumentNullException(nameof(registryWrapper));
        _GroupPolicyRegistryPath = !string.IsNullOrWhiteSpace(groupPolicyRegistryPath) ? groupPolicyRegistryPath : throw new ArgumentException("Path cannot be null or whitespace.", nameof(groupPolicyRegistryPath));
        _Log = log;

        // Hive is required because SetupWatcher and RegistryWatcher_Changed combine it with the
        // path to name the watched key.
        if (string.IsNullOrWhiteSpace(_RegistryWrapper.Hive))
            throw new ArgumentNullException(nameof(_RegistryWrapper.Hive), "Hive cannot be null or whitespace.");

        _Log?.Info($"{nameof(GroupPolicyConfigurationProvider)} - calling {nameof(EnsureRegistryPathAndWatcherAsync)}.");

        _groupPolicyData = new Dictionary<string, string>();
        _RegistryTreeIterator = new RegistryTreeIterator();
        // With force true, a missing key is created synchronously and the watcher attached here,
        // so the background branch, which invokes _Action, is not reached before _Action is
        // assigned below.
        EnsureRegistryPathAndWatcherAsync(true);
        _Action = new Action(() =>
        {
            if (LoadFromRegistry())
                RaiseChanged();
        });
    }
    #endregion

    #region IConfigurationProvider
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// The continuation shares the token, so if it is cancelled first the returned task ends
    /// cancelled. When the load task did not fault, IsInitialized is set and the timer created;
    /// when it faulted, its AggregateException is logged and rethrown, faulting the returned task
    /// that the adapter plugin waits on.
    /// </summary>
    public Task InitializeAsync(CancellationToken cancellationToken)
    {
        return Task.Run(() =>
        {
            Load();
            if (!cancellationToken.IsCancellationRequested)
                _Log?.Info($"{nameof(GroupPolicyConfigurationProvider)} - ConfigurationRoot initialization completed.");
            else
            {
                _Log?.Info($"{nameof(GroupPolicyConfigurationProvider)} - ConfigurationRoot initialization cancelled.");
                // Cancellation seen after Load has finished still throws, after logging.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }, cancellationToken).ContinueWith(antecedent =>
        {
            if (!antecedent.IsFaulted)
            {
                IsInitialized = true;
                _Log?.Info($"{nameof(GroupPolicyConfigurationProvider)} - GroupPolicyConfigurationProvider initialization completed.");
                _resettableTimer = new ResettableTimer(() =>
                {
                    _Action.Invoke();
                }, _RegistryMonitorInactivityInterval, _Log);
            }
            else
            {
                _Log?.Error(antecedent.Exception!, $"{nameof(GroupPolicyConfigurationProvider)} initialization failed.");
                foreach (var innerEx in antecedent.Exception!.InnerExceptions)
                    _Log?.Error(innerEx, $"{nameof(GroupPolicyConfigurationProvider)} Exception thrown during initialization.");

                // If start fails... we need to kill the plugin
                // Throw to show the task is faulted and stop it
                throw antecedent.Exception!;
            }
        }, cancellationToken);
    }

    //https://github.com/aspnet/MicrosoftDotNet/blob/master/src/FileProviders/Embedded/src/ManifestEmbeddedFileProvider.cs
    //https://github.com/aspnet/Configuration/blob/release/1.0.0/src/Microsoft.Extensions.Configuration.Ini/IniConfigurationProvider.cs#L46
    public IEnumerable<string> GetChildKeys(
        IEnumerable<string> earlierKeys,
        string? parentPath)
    {
        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(GetChildKeys)} - Starts for parent path: {(string.IsNullOrWhiteSpace(parentPath) ? "[NULL/EMPTY]" : parentPath)}");
        var results = new List<string>();
        var keySegments = new HashSet<string>();

        // With no parent, the first segment of every key is collected. Otherwise only keys that
        // start with the parent (case-insensitive) followed by ':' contribute the segment right
        // after it. For keys A:B:C, A:D and E, a null parent yields A and E, and parent A yields B
        // and D.
        if (string.IsNullOrWhiteSpace(parentPath))
        {
            _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(GetChildKeys)} - Empty parent.");
            foreach (var current in _groupPolicyData)
            {
                keySegments.Add(Segment(current.Key, 0));
            }
        }
        else if (_groupPolicyData.Keys.Any(k => k.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase)))
        {
            // The Any check is only a prefix test; a key such as AB for parent A passes it but is
            // dropped here because no ':' follows the prefix.
            foreach (var key in _groupPolicyData.Keys.Where(k => k.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase) && k.Length > parentPath.Length && k[parentPath.Length] == ':'))
            {
                _Log?.Debug($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(GetChildKeys)} - Analyzing segment for child key: {key}");
                keySegments.Add(Segment(key, parentPath.Length + 1));
            }
        }

        results.AddRange(keySegments);

        // The set removes duplicates among this provider's segments only; earlierKeys are appended
        // after them unchanged.
        if (earlierKeys != null)
            results.AddRange(earlierKeys);

        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(GetChildKeys)} - Ends for parent path: {parentPath}");
        return results;
    }

    /// <summary>
    /// This is a very efficient way to determine changes, and when signaled -- we can throw away the old token and reload new information from the provider.
    /// </summary>
    public IChangeToken GetReloadToken()
    {
        // Callers must fetch the token again after each change, because RaiseChanged replaces it.
        return _changeToken;
    }

    public void Load()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(Load)} - Starts");
        // The boolean result is ignored here, so a missing key leaves the dictionary as it was;
        // exceptions propagate to InitializeAsync.
        LoadFromRegistry();
        stopwatch.Stop();
        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(Load)} - Ends. Load operation took {stopwatch.ElapsedMilliseconds} ms.");
    }

    public void Set(string key, string value)
    {
        // Empty or whitespace keys throw. A non-elevated process and any failure below are only
        // logged, so the caller gets no signal that nothing was written.
        if (string.IsNullOrWhiteSpace(key))
            throw new ArgumentNullException(nameof(key));

        // In the event the caller doesn't have the permissions...
        if (!ProcessSecurityHelperWrapper.IsCurrentProcessRunningElevated())
        {
            _Log?.Error($"{nameof(Set)} - Cannot set value in the registry; lack of permissions.");
            return;
        }

        try
        {
            //subpath:name:name:name = value;
            //We must go in incrementally...
            var segments = key.Split(':');
            var entries = new List<string>();
            // For key X:Y:Z the loop visits X and X:Y, adding each missing one as an empty-string
            // entry and creating a registry subkey named by combining the policy path with that
            // colon-joined prefix; the last segment Z is never treated as a key.
            foreach (var segment in segments.Take(segments.Length - 1))
            {
                entries.Add(segment);
                var keyToCheck = string.Join(":", entries);

                //If we don't have the key we create it, and anyone who's listening here...
                if (!_groupPolicyData.ContainsKey(keyToCheck))
                {
                    _groupPolicyData[keyToCheck] = string.Empty;    // representing only keys
                    _RegistryWrapper.CreateSubKey(Path.Combine(_GroupPolicyRegistryPath, keyToCheck));
                }
            }

            _groupPolicyData[key] = value;
            // The whole colon-joined key is used as the value name directly under the policy path,
            // after the dictionary has already been updated.
            _RegistryWrapper.SetRegKeyString(_GroupPolicyRegistryPath, key, value);
        }
        catch (Exception ex)
        {
            _Log?.Error($"{nameof(Set)} - Error setting registry value for key: {key}.", ex);
        }
    }

    /// <summary>
    /// A missing key returns false with value set to an empty string rather than null.
    /// </summary>
    public bool TryGet(string key, out string? value)
    {
        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(TryGet)} - Starts with key: {key}");
        // If we find the value, great.  Use it.
        bool result = _groupPolicyData.TryGetValue(key, out value);

        // We need to coerce this into an empty string to avoid ambiguous compilation messages.
        if (value == null)
            value = string.Empty;

        _Log?.Trace($"{nameof(GroupPolicyConfigurationProvider)}.{nameof(TryGet)} - Does the key exist? {result}, key: {key}, value: {value}");

        return result;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Returns the text from prefixLength up to the next ':' or the end. For A:B:C with
    /// prefixLength 2, IndexOf finds ':' at 3, giving B; for A:D no colon follows, giving D.
    /// </summary>
    private static string Segment(string key, int prefixLength)
    {
        var indexOf = key.IndexOf(':', prefixLength);
        return indexOf < 0 ? key.Substring(prefixLength) : key.Substring(prefixLength, indexOf - prefixLength);
    }

    /// <summary>
    /// Returns false and keeps the current dictionary when the key cannot be opened read-only;
    /// otherwise it replaces the dictionary reference with the converter's result under lockObject
    /// and returns true. Exceptions are logged at trace level and rethrown.
    /// </summary>
    private bool LoadFromRegistry()
    {
        try
        {
            RegistryKey? regKey = _RegistryWrapper.OpenSubKey(_GroupPolicyRegistryPath, false);

            // If it isn't there... not much to do.
            if (regKey == null)
            {
                _Log?.Info($"{nameof(LoadFromRegistry)} - Torritix Policy data not available at: {_GroupPolicyRegistryPath}");
                return false;
            }

            lock (lockObject)               // really just for a borderline / while writing readers...
            {
                _groupPolicyData = _RegistryTreeIterator.Convert(regKey, _Log);
            }

            _Log?.Info($"{nameof(LoadFromRegistry)} - Policy data loaded from: {_GroupPolicyRegistryPath}");
            return true;
        }
        catch (Exception ex)
        {
            _Log?.Trace(ex, $"{nameof(LoadFromRegistry)} - Unable to retrieve or load the group policy configuration for policy in: {_GroupPolicyRegistryPath}");
            throw;
        }
    }

    /// <summary>
    /// Ensures registry path existence and sets up a watcher for changes.
    /// </summary>
    private void EnsureRegistryPathAndWatcherAsync(bool force = false)
    {
        // If our key currently exists...
        if (_RegistryWrapper.SubKeyExists(_GroupPolicyRegistryPath))
        {
            SetupWatcher();
            return;
        }
        else if (force)
        {
            // Only the constructor passes force; calls from the error handler skip this branch and
            // wait in the background instead.
            _Log?.Info($"{nameof(EnsureRegistryPathAndWatcherAsync)} - Creating key: {_GroupPolicyRegistryPath} because of force: {force}");
            _RegistryWrapper.CreateSubKey(_GroupPolicyRegistryPath);
            SetupWatcher();
            return;
        }

        // Now we need to kick off a background task to wait until the key is created...
        Task.Run(async () =>
        {
            // Polls every 30 seconds for up to 5 minutes, about ten checks; the timeout cancels
            // the pending Delay, which surfaces as TaskCanceledException and ends the wait.
            var timeout = TimeSpan.FromMinutes(5);
            var interval = TimeSpan.FromSeconds(30);
            using (var cts = new CancellationTokenSource(timeout))
            {
                try
                {
                    while (!cts.IsCancellationRequested)
                    {
                        // we don't delete settings - and we've found it... no worries mate
                        if (_RegistryWrapper.SubKeyExists(_GroupPolicyRegistryPath))
                        {
                            _Log?.Trace($"{nameof(EnsureRegistryPathAndWatcherAsync)} - Found key: {_GroupPolicyRegistryPath} while waiting for timeout: {timeout}.");
                            break;
                        }
                        await Task.Delay(interval, cts.Token);
                    }
                }
                catch (TaskCanceledException)
                {
                    _Log?.Info($"{nameof(EnsureRegistryPathAndWatcherAsync)} - Timeout waiting for key: " + _GroupPolicyRegistryPath);
                }
            }

            try
            {   // time to create the key if it wasn't created... and go from here.
                _Log?.Info($"{nameof(EnsureRegistryPathAndWatcherAsync)} - Creating key: {_GroupPolicyRegistryPath}");
                // Reached whether the key appeared or the wait timed out. After attaching the
                // watcher, _Action reloads and raises a change so listeners pick up data written
                // while nothing was watching. Failures are only logged, since the Task.Run result
                // is not kept or awaited.
                _RegistryWrapper.CreateSubKey(_GroupPolicyRegistryPath);
                SetupWatcher();
                _Action.Invoke();
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, $"{nameof(EnsureRegistryPathAndWatcherAsync)} - Error creating key: {_GroupPolicyRegistryPath} after timeout.");
            }
        });
    }

    /// <summary>
    /// Any previous watcher is unhooked and disposed before a new one is created, so repeated setup
    /// from error handling leaves one subscription. The new watcher watches the Hive combined with
    /// the path for key and value changes. Failures are logged and rethrown to the caller.
    /// </summary>
    private void SetupWatcher()
    {
        try
        {
            // Clean up while re-initializing...
            if (_registryWatcher != null)
            {
                _Log?.Info($"{nameof(SetupWatcher)} - Disposing old watcher.");
                _registryWatcher.Changed -= RegistryWatcher_Changed;
                _registryWatcher.Error -= RegistryWatcher_Error;
                _registryWatcher.Dispose();
                _registryWatcher = null;
            }

            var groupPolicyRegistryPath = Path.Combine(_RegistryWrapper.Hive!, _GroupPolicyRegistryPath);
            _registryWatcher = new RegistryWatcher(groupPolicyRegistryPath)
            {
                Filter = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value
            };

            _registryWatcher.Changed += new EventHandler(RegistryWatcher_Changed);
            _registryWatcher.Error += RegistryWatcher_Error;
            _registryWatcher.Start();
        }
        catch (Exception ex)
        {
            _Log?.Error(ex, $"An error while creating watcher for: {_GroupPolicyRegistryPath}.");
            throw;
        }
    }

    /// <summary>
    /// Handles watcher errors. Retries setup upon failure.
    /// </summary>
    private void RegistryWatcher_Error(object sender, ErrorEventArgs e)
    {
        _Log?.Error(e.GetException(), $"An error has occurred while accessing: {_GroupPolicyRegistryPath}. Will try again...");
        // Called without force, so a missing key is awaited in the background rather than created
        // at once; an existing key just gets a fresh watcher.
        EnsureRegistryPathAndWatcherAsync();
    }

    /// <summary>
    /// Handles registry change events. Reloads configuration and signals change.
    /// Monitors changes in the specified registry path and reloads configuration upon detection.
    /// </summary>
    private void RegistryWatcher_Changed(object sender, EventArgs e)
    {
        string monitoredRegistryPath = Path.Combine(_RegistryWrapper.Hive!, _GroupPolicyRegistryPath);

        _Log?.Info($"Reloading Policy information as information change was detected at: {monitoredRegistryPath}.");

        // The timer is null until initialization succeeds, so before then a change only produces
        // the log line above.
        _resettableTimer?.StartTimer();          // stop and delay if we don't get notified when we didn't stop.
    }

    private void RaiseChanged()
    {
        // Exchange installs the fresh token before OnReload fires on the old one, so listeners
        // that call GetReloadToken again inside their callback register on the new token.
        Interlocked.Exchange(ref _changeToken, new ConfigurationReloadToken()).OnReload();
    }
    #endregion

    #region IDisposable
    public bool IsDisposed { get; private set; } = false;

    /// <summary>
    /// Stops and unhooks the watcher and stops the timer, while the loaded dictionary stays
    /// readable; the IsDisposed guard makes repeat calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed == true)
            return;

        if (disposing)
        {
            if (_registryWatcher != null)
            {
                // Clean up while re-initializing...
                _registryWatcher.Stop();
                _registryWatcher.Changed -= RegistryWatcher_Changed;
                _registryWatcher.Error -= RegistryWatcher_Error;
                _registryWatcher.Dispose();
                _registryWatcher = null;
            }
            _resettableTimer?.StopTimer();
        }

        IsDisposed = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
