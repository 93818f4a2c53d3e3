/*
 * Keeps an in-memory list of sub-agent registrations read from the subkeys of an AgentRegistration
 * registry key and follows changes to them. The constructor ensures the key exists and builds a
 * registry watcher. LoadRegistrations fills the list and creates one ExternalCommandWatcher per
 * registration, and StartMonitoring then starts those watchers and the registry watcher. A change
 * notification triggers a delayed rescan that adds new registrations, or drops them all when no
 * subkeys remain. Per-registration deletions and commands arrive from the command watchers and are
 * passed on through the three events.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Common.Extensions;
    using Microsoft;
    using Microsoft.Win32;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    #nullable enable
    internal class SubAgentRegistrations : IDisposableObservable
    {
        #nullable disable

        /// <value>
        /// AgentRegistration is the registry subcontainer under HKLM or HKU\TargetUser containing each sub agent.
        /// </value>
        private const string AgentRegistrationKey = "AgentRegistration";

        /// <summary>
        /// Cached registrations. The list is immutable, so each change builds a new list and swaps
        /// the field under _StartStopLock, and readers outside the lock always see a whole
        /// snapshot.
        /// </summary>
        private ImmutableList<ISubAgentRegistrationInfo> _subAgentRegistrationInfos;
        /// <summary>
        /// Holds one ExternalCommandWatcher per RegistrationId; Add throws ArgumentException for an
        /// id already present. Entries are added and removed together with the cache.
        /// </summary>
        private Dictionary<Guid,ExternalCommandWatcher> _ExternalCommandsWatcherDict;
        /// <summary>
        /// Cancels the delay before the most recently found registration's watcher starts. It is
        /// replaced for each new registration, so earlier delays can no longer be cancelled.
        /// </summary>
        private CancellationTokenSource _delayedRegistrationCheckCancellation = new CancellationTokenSource();
        /// <summary>
        /// Seconds between finding a new registration at runtime and starting its command watcher.
        /// </summary>
        protected int _RegistrationCheckDelayInSeconds = 2;
        /// <summary>
        /// Wait before a change notification is processed, so edits made during the wait are
        /// already present when the scan reads the subkeys.
        /// </summary>
        protected TimeSpan _OnTheFlyRegistrationCheckDelay = TimeSpan.FromMilliseconds(5000);

        private readonly IRegistryWrapper _RegistryWrapper;
        /// <summary>
        /// Path of the AgentRegistration key relative to the wrapper's hive; every registration is
        /// a direct subkey of it.
        /// </summary>
        private readonly string _RegistrationKeyPath;

        /// <summary>
        /// Null when creation failed or after Dispose, in which case StartMonitoring throws.
        /// </summary>
        private protected RegistryWatcher? _RegistrationWatcher;
        /// <summary>
        /// Delay-then-start task of the most recently found registration; the next change
        /// notification checks it and clears it.
        /// </summary>
        private Task _delayedRegistrationCheckTask;
        private readonly ILog? _Log;
        /// <summary>
        /// Guards replacement of the cache and the watcher dictionary changes made together with
        /// it.
        /// </summary>
        private readonly object _StartStopLock = new object();

        /// <summary>
        /// Raised after a registration appears at runtime, through AsyncFireAndForget, with the new
        /// registration info in the sender position.
        /// </summary>
        public event EventHandler? NewRegistrationReceived;

        /// <summary>
        /// Raised once per removed registration, with its info in the sender position. This happens
        /// when its command watcher reports a deletion or when the whole key empties.
        /// </summary>
        public event EventHandler? RegistrationDeleted;

        /// <summary>
        /// Forwards a command from a command watcher, with the matching registration info in the
        /// sender position.
        /// </summary>
        public event EventHandler<ExternalCommand>? ExternalCommandReceived;

        public SubAgentRegistrations(IRegistryWrapper registryWrapper, string registryKeyPath, ILog? log = null)
        {
            // Requires.NotNull throws ArgumentNullException for a null argument, before any
            // registry access.
            Requires.NotNull(registryWrapper, nameof(registryWrapper));
            Requires.NotNull(registryKeyPath, nameof(registryKeyPath));

            _Log = log;
            _RegistryWrapper = registryWrapper;
            _subAgentRegistrationInfos = ImmutableList<ISubAgentRegistrationInfo>.Empty;
            _ExternalCommandsWatcherDict = new Dictionary<Guid, ExternalCommandWatcher>();
            // Path.Combine inserts the separator; on Windows, registryKeyPath "A\B" gives
            // "A\B\AgentRegistration".
            _RegistrationKeyPath = Path.Combine(registryKeyPath, SubAgentRegistrations.AgentRegistrationKey);

            // A missing key is created, and a null result from CreateSubKey aborts construction.
            // An instance therefore only exists once the key was found or made.
            if (!_RegistryWrapper.SubKeyExists(_RegistrationKeyPath))
            {
                RegistryKey? agentRegistrationSubKeyCreationResult = _RegistryWrapper.CreateSubKey(_RegistrationKeyPath);
                _Log?.Info($"Agent Registration - 'AgentRegistration' Key - {(agentRegistrationSubKeyCreationResult != null ? "created" : "failed")}");
                if (agentRegistrationSubKeyCreationResult == null)
                {
                    throw new InvalidOperationException("Unable to create 'AgentRegistration' Key ");
                }
            }

            _Log?.Trace("SubAgentRegistrations Registration Path -  " + _RegistrationKeyPath);

            // The watcher is only created here; nothing is observed until StartMonitoring starts
            // it.
            CreateRegistryWatcher();
        }

        /// <summary>
        /// Returns a copy of the cache, loading it from the registry when the cache is empty.
        /// Errors, including cancellation, are logged and never thrown to the caller; the cache as
        /// it then stands is returned instead.
        /// </summary>
        public List<ISubAgentRegistrationInfo> LoadRegistrations(CancellationToken cancellationToken)
        {
            try
            {
                // If subAgentRegistrationIds has not been initialized, we need to initialize it.
                if (_subAgentRegistrationInfos.Any())
                {
                    // A non-empty cache is returned without touching the registry. An empty one is
                    // reloaded on every call, including when no subkeys exist.
                    return _subAgentRegistrationInfos.ToList();
                }

                // Serialises loading with the change handler and with other callers.
                lock (_StartStopLock)
                {
                    List<ISubAgentRegistrationInfo> localSubAgentRegistrationInfos = new List<ISubAgentRegistrationInfo>();
                    string[]? regKeyNames;
                    try
                    {
                        regKeyNames = _RegistryWrapper.GetSubKeys(_RegistrationKeyPath);
                        // With no subkeys, an empty list is returned and the cache stays empty.
                        if (regKeyNames is null
                            || regKeyNames.Length == 0)
                        {
                            _Log?.Info("There are NO registered Sub Agents!");
                            return localSubAgentRegistrationInfos;
                        }
                    }
                    catch (Exception ex)
                    {
                        _Log?.Error(ex, "Exception while loading registrations!.");
                        // Rethrown to the outer catch, which logs again and returns the
                        // still-empty cache.
                        throw;
                    }

                    foreach (var keyName in regKeyNames)
                    {
                        // Checked before each key and outside the per-key catch, so cancellation
                        // stops the loop and is logged by the outer catch. Watchers already made
                        // for earlier keys stay in the dictionary.
                        cancellationToken.ThrowIfCancellationRequested();
                        try
                        {
                            // A null result means the subkey could not be read;
                            // CreateExternalCommandWatcher then ignores it.
                            ISubAgentRegistrationInfo? registrationInfo =
                                SubAgentRegistrationInfo.LoadRegistrationInfo(
                                    _RegistryWrapper,
                                    System.IO.Path.Combine(_RegistrationKeyPath, keyName),
                                    _Log);
                            CreateExternalCommandWatcher(registrationInfo, keyName, localSubAgentRegistrationInfos);
                        }
                        catch (Exception ex)
                        {
                            // A failure on one key only skips that key; the remaining keys still
                            // load.
                            _Log?.Error(ex, $"Exception thrown while initializing management of SubAgent with KeyName: {keyName} at load time.");
                        }
                    }
                    // Rechecked inside the lock because the first check ran outside it. If another
                    // caller filled the cache meanwhile, this result is not appended a second
                    // time.
                    if (!_subAgentRegistrationInfos.Any())
                    {
                        _subAgentRegistrationInfos = _subAgentRegistrationInfos.AddRange(localSubAgentRegistrationInfos);
                    }
                }
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, "Unhandled exception during LoadRegistrations.");
            }

            // Copies whatever the cache holds, so callers can change the returned list freely.
            return _subAgentRegistrationInfos.ToList();
        }

        /// <summary>
        /// Creates and subscribes a watcher for a loaded registration, then appends the
        /// registration to the caller's list; null registrations are ignored. The dictionary Add
        /// runs first, so a RegistrationId already present throws and nothing is appended. An entry
        /// equal to one already in the list is logged and left out but keeps its watcher.
        /// </summary>
        private void CreateExternalCommandWatcher(ISubAgentRegistrationInfo? registration, string keyName, List<ISubAgentRegistrationInfo> registrations)
        {
            if (registration != null)
            {
                ExternalCommandWatcher externalCommandWatcher = new ExternalCommandWatcher(registration.RegistrationId, _RegistryWrapper, Path.Combine(_RegistrationKeyPath, keyName), _Log );
                externalCommandWatcher.ExternalCommandReceived += this.OnExternalCommandReceived;
                externalCommandWatcher.RegistrationDeleted += this.OnRegistrationDeleted;
                _ExternalCommandsWatcherDict.Add(registration.RegistrationId, externalCommandWatcher);
                if (!registrations.Any() || !registrations.Contains(registration))
                {
                    registrations.Add(registration);
                }
                else
                {
                    _Log?.Error($"Duplicate registration found with same {keyName} ignoring the registration {registration}");
                }
            }
        }

        /// <summary>
        /// returns the list of registered subagents depending on the execution context.
        /// </summary>
        /// <param name="executionContext">LocalSystem or CurrentUser</param>
        /// <returns>List of ISubAgentRegistrationInfo to start for the given ExecutionContext</returns>
        public List<ISubAgentRegistrationInfo> GetSubAgentRegistrations(ExecutionContext executionContext)
        {
            List<ISubAgentRegistrationInfo> filteredSubAgentRegistrationInfos;
            // Filters under the lock. FindAll yields an immutable result, and ToList turns it into
            // a new list the caller owns.
            lock (_StartStopLock)
            {
                // Return all subagents in the list that match the execution context requested.
                filteredSubAgentRegistrationInfos = _subAgentRegistrationInfos.FindAll(regInfo => regInfo.ExecutionContext == executionContext).ToList();
            }
            return filteredSubAgentRegistrationInfos;
        }

        /// <summary>
        /// This is meant to be called ONLY by a SubAgentManager instance when we suspect that this data is stale
        /// and we want to update the registration, if available.
        /// </summary>
        /// <returns>null if no registrations found</returns>
        public ISubAgentRegistrationInfo? UpdateRegistration(ISubAgentRegistrationInfo registrationInfo)
        {
            // Rereads the registration from its RegistrationKey path. If it cannot be read, null
            // is returned and the cache keeps the old entry.
            SubAgentRegistrationInfo? updatedRegistration = SubAgentRegistrationInfo.LoadRegistrationInfo(_RegistryWrapper,registrationInfo.RegistrationKey, _Log);
            if (updatedRegistration == null)
            {
                return null;
            }

            // The updated registration needs a watcher already known under its RegistrationId;
            // otherwise null is returned and the cache is left as it was.
            if (!_ExternalCommandsWatcherDict.TryGetValue(updatedRegistration!.RegistrationId, out ExternalCommandWatcher? externalCommandWatcher))
            {
                _Log?.Error($"Failed to find a registry watcher for registration {registrationInfo.RegistrationId}, this should not happen.");
                return null;
            }

            lock (_StartStopLock)
            {
                // Removal matches by the registrations' own equality; if no equal entry exists,
                // only the add happens.
                _subAgentRegistrationInfos = _subAgentRegistrationInfos.Remove(registrationInfo);
                _subAgentRegistrationInfos = _subAgentRegistrationInfos.Add(updatedRegistration);
            }

            return updatedRegistration;
        }


        /// <summary>
        /// Must be called after the LoadRegistrations are finished
        /// </summary>
        public void StartMonitoring()
        {
            // Null when CreateRegistryWatcher failed in the constructor, or after Dispose.
            if (_RegistrationWatcher is null)
            {
                _Log?.Error($"Started monitoring registry without initiation the registry watcher.");
                throw new InvalidOperationException("Cannot start monitoring before LoadRegistrations as been invoked.");
            }

            try
            {
                // Starts every watcher loaded so far; watchers added later by the change handler
                // start on their own after a delay.
                _ExternalCommandsWatcherDict.Values.ToList()
                    .ForEach(externalCommandWatcher => externalCommandWatcher?.Start());
                // Runs one change scan in the background, so subkeys added before the registry
                // watcher starts are still picked up after _OnTheFlyRegistrationCheckDelay.
                Task.Run(() => this.OnRegistrationWatcherChangedEvent(this, EventArgs.Empty));
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, "Exception thrown while starting to watch over agent's registrations.");
            }
            finally
            {
                _Log?.Info("SubAgentRegistrations - Starting to watch for agent registrations for " + System.IO.Path.Combine(_RegistryWrapper.Hive, _RegistrationKeyPath));
                // In finally, so the registry watcher starts even when starting a command watcher
                // threw.
                _RegistrationWatcher?.Start();
            }
        }

        /// <summary>
        /// Builds the watcher on the hive-qualified path and subscribes both handlers. If
        /// construction throws, the error is only logged and the field keeps its previous value,
        /// which is null on the first call.
        /// </summary>
        private void CreateRegistryWatcher()
        {
            try
            {
                _RegistrationWatcher = new RegistryWatcher(System.IO.Path.Combine(_RegistryWrapper.Hive, _RegistrationKeyPath));
                _RegistrationWatcher.Changed += this.OnRegistrationWatcherChangedEvent;
                _RegistrationWatcher.Error += this.OnRegistrationWatcherErrorEvent;
                _RegistrationWatcher.Filter = RegChangeNotifyFilter.Key;

                _Log?.Info("SubAgentRegistrations - agent registration watcher created for " + System.IO.Path.Combine(_RegistryWrapper.Hive, _RegistrationKeyPath));
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, "Exception in _RegistrationWatcher. We might not react to new Registrations.");
            }
        }

        /// <summary>
        /// Schedules a rescan of the AgentRegistration subkeys after
        /// _OnTheFlyRegistrationCheckDelay and returns at once. Every notification starts its own
        /// scan, but each scan skips RegistrationIds already cached, so repeated scans never add a
        /// registration twice.
        /// </summary>
        protected virtual void OnRegistrationWatcherChangedEvent(object sender, EventArgs args)
        {
            //Stop current task if it exists
            if (_delayedRegistrationCheckTask != null && !_delayedRegistrationCheckTask.IsCompleted)
            {
                // Cancelling ends the pending delay early. The ContinueWith below has no
                // continuation options, so its Start still runs when the delay is cancelled.
                _delayedRegistrationCheckCancellation?.Cancel();
                _delayedRegistrationCheckTask = null;
            }

            Task.Run(async () =>
            {
                _Log?.Trace($"Identified a change in AgentRegistrations registry. " +
                            $"Will process them after a delay of {_OnTheFlyRegistrationCheckDelay.TotalMilliseconds}ms.");
                //Wait for a little while so we can get all the changes...
                await Task.Delay(_OnTheFlyRegistrationCheckDelay);
                // Taken after the delay, so the wait never holds the lock.
                lock (_StartStopLock)
                {
                    try
                    {
                        string[]? regKeyNames = _RegistryWrapper.GetSubKeys(_RegistrationKeyPath);
                        // With no subkeys left, every cached registration is treated as deleted.
                        if (regKeyNames == null || regKeyNames.Length == 0)
                        {
                            if (_subAgentRegistrationInfos.Any()) // Only log this if we haven't already processed this (case when OnRegistrationWatcherChangedEvent fired twice)
                            {
                                _Log?.Info("All registrations have been deleted.");

                                _subAgentRegistrationInfos.ForEach(registration =>
                                {
                                    // The indexer throws KeyNotFoundException for a registration
                                    // without a watcher, which ends this pass in the outer catch.
                                    ExternalCommandWatcher? externalCommandWatcher =
                                        this._ExternalCommandsWatcherDict[registration.RegistrationId];
                                    if (externalCommandWatcher != null)
                                    {
                                        externalCommandWatcher.ExternalCommandReceived -= this.OnExternalCommandReceived;
                                        externalCommandWatcher.RegistrationDeleted -= this.OnRegistrationDeleted;
                                        externalCommandWatcher.Dispose();
                                    }

                                    // Each registration is announced separately, with its info in
                                    // the sender position.
                                    this.RegistrationDeleted?.AsyncFireAndForget(registration, EventArgs.Empty);
                                });
                                // This second pass over the dictionary reaches watchers that have
                                // no cached registration. Watchers already handled above are
                                // unsubscribed and disposed again.
                                foreach (ExternalCommandWatcher externalCommandWatcher in this
                                             ._ExternalCommandsWatcherDict.Values)
                                {
                                    externalCommandWatcher.ExternalCommandReceived -= this.OnExternalCommandReceived;
                                    externalCommandWatcher.RegistrationDeleted -= this.OnRegistrationDeleted;
                                    externalCommandWatcher.Dispose();
                                }
                                _ExternalCommandsWatcherDict.Clear();
                                // Once the cache is emptied, the Any check above makes a repeated
                                // empty scan do nothing.
                                _subAgentRegistrationInfos = ImmutableList<ISubAgentRegistrationInfo>.Empty;
                            }
                        }
                        else
                        {
                            // Checking for a new registration in the registry deeper for each agent.
                            foreach (var regKeyName in regKeyNames)
                            {
                                try
                                {
                                    // Let's see if this RegistrationId is already loaded.
                                    System.Guid regId = RegistrationExtensions.RegKeyToGuidId(regKeyName);
                                    // Only subkeys whose id is not yet cached are loaded. Keys
                                    // already known are left alone, and this branch never removes
                                    // entries; single deletions arrive through
                                    // OnRegistrationDeleted.
                                    if (!_subAgentRegistrationInfos
                                            .FindAll(regInfo => regInfo.RegistrationId == regId).Any())
                                    {
                                        SubAgentRegistrationInfo? subAgentRegistrationInfo = SubAgentRegistrationInfo.LoadRegistrationInfo(_RegistryWrapper,
                                            System.IO.Path.Combine(_RegistrationKeyPath, regKeyName), _Log);
                                        // An unreadable subkey is skipped; since it stays
                                        // uncached, a later notification tries it again.
                                        if (subAgentRegistrationInfo == null)
                                        {
                                            _Log?.Warning("Unable to read registration info from Registry. KeyName: " + regKeyName + ".");
                                            continue;
                                        }
                                        ExternalCommandWatcher externalCommandWatcher = new ExternalCommandWatcher(subAgentRegistrationInfo.RegistrationId, _RegistryWrapper, Path.Combine(_RegistrationKeyPath, regKeyName), _Log);
                                        externalCommandWatcher.ExternalCommandReceived += this.OnExternalCommandReceived;
                                        externalCommandWatcher.RegistrationDeleted += this.OnRegistrationDeleted;
                                        _ExternalCommandsWatcherDict.Add(subAgentRegistrationInfo.RegistrationId,externalCommandWatcher);
                                        _subAgentRegistrationInfos = _subAgentRegistrationInfos.Add(subAgentRegistrationInfo);

                                        _Log?.Trace($"About to raise the {nameof(NewRegistrationReceived)} for {subAgentRegistrationInfo.RegistrationId} for {NewRegistrationReceived!.GetInvocationList().Length}");

                                        // Raised before the watcher starts, with the new
                                        // registration info in the sender position.
                                        this.NewRegistrationReceived?.AsyncFireAndForget(subAgentRegistrationInfo, EventArgs.Empty);

                                        _delayedRegistrationCheckCancellation = new CancellationTokenSource();

                                        // The watcher starts _RegistrationCheckDelayInSeconds
                                        // later (2 by default), on the default scheduler and
                                        // outside the lock. Only this latest task and token remain
                                        // in the fields.
                                        _delayedRegistrationCheckTask = Task.Delay(TimeSpan.FromSeconds(_RegistrationCheckDelayInSeconds), _delayedRegistrationCheckCancellation.Token)
                                        .ContinueWith(_ => externalCommandWatcher.Start(), TaskScheduler.Default);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception for one key, whatever its cause, is logged
                                    // with this message, and the scan goes on with the next key.
                                    _Log?.Warning(ex, "SubAgent keyname could not be converted to a Guid. KeyName: " + regKeyName + ".");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error outside the per-key loop, such as reading the subkeys, ends
                        // this scan; the next notification tries again.
                        _Log?.Error(ex, "Exception in OnRegistrationWatcherChangedEvent");
                    }
                }
            });
        }

        /// <summary>
        /// Acts further only when the AgentRegistration key itself is gone; if the key still
        /// exists, the error is just logged.
        /// </summary>
        private void OnRegistrationWatcherErrorEvent(object sender, ErrorEventArgs args)
        {
            _Log?.Error(args.GetException(), $"Registry watcher for \"{this._RegistrationKeyPath}\" has failed! We might not react to new Registrations.");
            if (!_RegistryWrapper.SubKeyExists(_RegistrationKeyPath))
            {
                _Log?.Fatal("SubAgentController Registration Path - CRITICAL ERROR! - " + _RegistrationKeyPath + " was deleted. All subagents will be unregistering.");
                // Recovery runs on the thread pool, and this handler does not wait for it.
                Task.Run(RecoverRegistryWatcherFromAgentRegistrationError);
            }
        }

        /// <summary>
        /// Recreates the AgentRegistration key and replaces the failed watcher with a new, started
        /// one. Nothing awaits this task, so the exception thrown when the key cannot be recreated
        /// only ends the task.
        /// </summary>
        private void RecoverRegistryWatcherFromAgentRegistrationError()
        {
            // Spins without sleeping until the failed watcher reports it is no longer started;
            // only then is the key recreated and the watcher replaced.
            while (_RegistrationWatcher!.IsStarted)
            {
                /* Block execution while registration facility is started. */
            }

            //recreating Agent Registration in case it was deleted in between. 
            //This will throw an exception if failed.
            RegistryKey? agentRegistrationSubKeyCreationResult = _RegistryWrapper.CreateSubKey(_RegistrationKeyPath);
            _Log?.Info($"Agent Registration - 'AgentRegistration' Key - {(agentRegistrationSubKeyCreationResult != null ? "re-created" : "failed")}");

            if (agentRegistrationSubKeyCreationResult == null)
            {
                throw new InvalidOperationException("Unable to re-create 'AgentRegistration' Key ");
            }

            // Handlers are removed before Dispose, so the old watcher keeps no delegate pointing
            // at this object.
            _RegistrationWatcher!.Changed -= this.OnRegistrationWatcherChangedEvent;
            _RegistrationWatcher!.Error -= this.OnRegistrationWatcherErrorEvent;
            _RegistrationWatcher.Dispose();

            // Now let's recreate the watcher
            CreateRegistryWatcher();
            _Log?.Info("Starting watcher after recreating 'AgentRegistration'");
            // Only watching is restored here. Registrations are not reloaded; the next change
            // notification scans the key again.
            _RegistrationWatcher?.Start();
        }

        /// <summary>
        /// Expects the sender to be the watcher's RegistrationId boxed as a Guid; any other sender
        /// is ignored. The cache is read without the lock and sees one immutable snapshot.
        /// </summary>
        private void OnExternalCommandReceived(object sender, ExternalCommand args)
        {
            if (sender is Guid registrationId)
            {
                ISubAgentRegistrationInfo? subAgentRegistrationInfo = this._subAgentRegistrationInfos.Find((registration) => registration.RegistrationId == registrationId);
                if (subAgentRegistrationInfo != null)
                {
                    // Forwards with the cached registration info in the sender position, passing
                    // the log and no cancellation.
                    this.ExternalCommandReceived?.AsyncFireAndForget(subAgentRegistrationInfo, args, CancellationToken.None, this._Log);
                    return;
                }

                this._Log?.Warning($"Received external command for {registrationId} but could not find it in the cached registrations.");
            }
        }

        /// <summary>
        /// Under the lock, drops the registration from the cache, unsubscribes, disposes and
        /// removes its watcher, then announces the deletion. An unknown id, such as one already
        /// removed by the empty-key scan, changes nothing.
        /// </summary>
        private void OnRegistrationDeleted(object sender, EventArgs args)
        {
            if (sender is Guid registrationId)
            {
                lock(this._StartStopLock)
                {
                    ISubAgentRegistrationInfo? subAgentRegistrationInfo = this._subAgentRegistrationInfos.Find((registration) => registration.RegistrationId == registrationId);
                    if (subAgentRegistrationInfo != null)
                    {
                        this._subAgentRegistrationInfos = this._subAgentRegistrationInfos.Remove(subAgentRegistrationInfo);
                        this._Log?.Info($"{nameof(SubAgentRegistrations)}: Deleted {subAgentRegistrationInfo.RegistrationId}, raising deleted notification.");
                        this._ExternalCommandsWatcherDict[subAgentRegistrationInfo.RegistrationId].ExternalCommandReceived -= this.OnExternalCommandReceived;
                        this._ExternalCommandsWatcherDict[subAgentRegistrationInfo.RegistrationId].RegistrationDeleted -= this.OnRegistrationDeleted;
                        this._ExternalCommandsWatcherDict[subAgentRegistrationInfo.RegistrationId].Dispose();
                        this._ExternalCommandsWatcherDict.Remove(subAgentRegistrationInfo.RegistrationId);
                        this.RegistrationDeleted?.AsyncFireAndForget(subAgentRegistrationInfo, EventArgs.Empty);
                    }
                }
            }
        }

        #region Dispose

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Only the disposing path releases anything. A second call does nothing because IsDisposed
        /// is checked first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Stopped, disposed and set to null, so a later StartMonitoring throws
                    // InvalidOperationException.
                    _RegistrationWatcher?.Stop();
                    _RegistrationWatcher?.Dispose();
                    _RegistrationWatcher = null;

                    // Cancels only the latest pending delayed start.
                    _delayedRegistrationCheckCancellation?.Cancel();
                    this._ExternalCommandsWatcherDict.Values.ToList()
                        .ForEach(externalCommandWatcher => externalCommandWatcher.Dispose());
                    _ExternalCommandsWatcherDict.Clear();
                    _ExternalCommandsWatcherDict = null!;

                    lock (_StartStopLock)
                    {
                        // Cleared under the lock, as in the other places that replace the cache.
                        _subAgentRegistrationInfos = ImmutableList<ISubAgentRegistrationInfo>.Empty;
                    }
                }

                this.IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
