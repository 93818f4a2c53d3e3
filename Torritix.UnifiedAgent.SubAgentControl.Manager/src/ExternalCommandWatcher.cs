/*
 * Watches one registration's registry key for a numeric Command value and turns it into
 * ExternalCommandReceived events. A RegistryWatcher on the key triggers CheckForExternalCommand on
 * a pool thread. Each valid command is raised and then deleted from the registry, which opens a
 * 5-second window; a new command read during that window is only remembered, and is handled when
 * the window ends. If the watcher fails because the key was removed, a recovery task raises
 * RegistrationDeleted and tears the watcher down. Dispose cancels any pending window.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using Microsoft;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal class ExternalCommandWatcher : IExternalCommandWatcher
    {
        public event EventHandler<ExternalCommand> ExternalCommandReceived;
        public event EventHandler RegistrationDeleted;

        private readonly ILog _Log;
        private readonly Guid _RegistrationId;
        private readonly IRegistryWrapper _RegistryWrapper;
        private readonly string _RegistrationPath;
        private RegistryWatcher _registrationRegistryWatcher;
        private ExternalCommand? _lastReadCommand;
        private const string ExtCommandKey = "Command";
        private Task _ExtCommandDelayTask;
        private readonly int _defaultCheckCommandDelay = 5000;
        private readonly CancellationTokenSource _extCommandCheckCancellationSource = new CancellationTokenSource();
        private readonly object _externalCommandLock = new object();

        /// <summary>
        /// An empty Guid throws ArgumentNullException. The watcher is created here but not started;
        /// if creating it fails, the error is logged and the field stays null, so Start only
        /// performs the initial check.
        /// </summary>
        public ExternalCommandWatcher(Guid registrationId, IRegistryWrapper registryWrapper, string registrationPath, ILog log)
        {
            Requires.NotNullOrWhiteSpace(registrationPath, nameof(registrationPath));
            Requires.NotNull(registryWrapper, nameof(registryWrapper));

            if (registrationId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(registrationId));
            }

            _RegistrationId = registrationId;
            _RegistrationPath = registrationPath;
            _RegistryWrapper = registryWrapper;
            _Log = log;

            CreateRegistryWatcher();
        }

        public void Start()
        {
            // Reads any command already present before watching begins, since a value written
            // earlier produces no change notification.
            CheckForExternalCommand();
            _Log?.Info($"{nameof(ExternalCommandWatcher)} - Starting to watch for external commands for {_RegistrationId} at {System.IO.Path.Combine(_RegistryWrapper.Hive, _RegistrationPath)}");
            _registrationRegistryWatcher?.Start();
        }



        #region Event Handling

        private void CreateRegistryWatcher()
        {
            try
            {
                _registrationRegistryWatcher = new RegistryWatcher(System.IO.Path.Combine(_RegistryWrapper.Hive, _RegistrationPath))
                {
                    Filter = RegChangeNotifyFilter.Value | RegChangeNotifyFilter.LastSet
                };
                _registrationRegistryWatcher.Changed += OnRegistrationWatcherChangedEvent;
                _registrationRegistryWatcher.Error += OnRegistrationWatcherErrorEvent;
                _Log?.Info("ExternalCommandWatcher - created for " + _RegistrationPath);
            }
            catch(Exception e)
            {
                _Log?.Error(e, "Exception while creating a registry watcher. We might not react to new Registrations.");
            }
        }
        private void OnRegistrationWatcherChangedEvent(object sender, EventArgs args)
        {
            // Runs the check on the thread pool so the watcher's notification thread is not held
            // up by the lock or by registry access.
            Task.Run(CheckForExternalCommand);
        }

        private void OnRegistrationWatcherErrorEvent(object sender, System.IO.ErrorEventArgs args)
        {
            _Log?.Error(args.GetException(), $"Registry watcher for \"{_RegistrationPath}\" has failed! We might not react to any extrnal commands.");

            // When Agent registration path subkey is deleted,then registry watcher started on this registration thows the error.
            if (!_RegistryWrapper.SubKeyExists(_RegistrationPath))
            {
                _Log?.Warning("ExternalCommandWatcher Registration Path - " + _RegistrationPath + " was deleted.");
                Task.Run(RecoverRegistryWatcherFromAgentRegistrationError);
            }
        }
        private void RecoverRegistryWatcherFromAgentRegistrationError()
        {
            // Spins without sleeping until the watcher reports it is no longer started, so the
            // handlers are detached only after it has stopped.
            do
            {
            }
            while (_registrationRegistryWatcher.IsStarted);
            // The key is checked again, so RegistrationDeleted is raised only if the key is still
            // missing after the watcher stops; the registration Guid is passed as the sender.
            if (!_RegistryWrapper.SubKeyExists(_RegistrationPath))
            {
                _Log?.Trace($"{nameof(ExternalCommandWatcher)} raising {nameof(RegistrationDeleted)} for {_RegistrationPath}.");
                RegistrationDeleted?.AsyncFireAndForget(_RegistrationId, EventArgs.Empty);
            }
            _registrationRegistryWatcher.Changed -= OnRegistrationWatcherChangedEvent;
            _registrationRegistryWatcher.Error -= OnRegistrationWatcherErrorEvent;
            _registrationRegistryWatcher.Dispose();
        }
        #endregion

        #region External Command Monitoring
        /// <summary>
        /// This method gets called when we are notified that something has changed on the Registration Path.
        /// We always delete the External Command after we've read it out, so we assume that the external Command
        /// is the thing that changed => check if it changed AND if it is a valid command.
        /// </summary>
        private void CheckForExternalCommand()
        {
            lock (_externalCommandLock)
            {
                try
                {
                    // -1 is the default returned when the value is absent, meaning no command is
                    // pending.
                    var rawCommand = _RegistryWrapper.GetRegKeyInt(_RegistrationPath, ExtCommandKey, -1);
                    if (rawCommand == -1)
                    {
                        //NOOP
                        return;
                    }

                    // An integer that is not an ExternalCommand value is deleted so it is not read
                    // again, and nothing is raised.
                    if (!Enum.IsDefined(typeof(ExternalCommand), rawCommand))
                    {
                        DeleteExtCommand();
                        _Log?.Warning($"Unknown external command read from registry @ path \"{_RegistrationId}\"");
                        return;
                    }

                    var extCommand = (ExternalCommand)rawCommand;

                    //Same External command found that was read before.
                    if (_lastReadCommand == extCommand)
                    {
                        DeleteExtCommand();
                        _Log?.Warning($"Duplicated external command ({extCommand}) read from registry @ path \"{_RegistrationId}\"");
                        return;
                    }
                    // During a window the command is only remembered, not deleted, so the registry
                    // keeps it until the continuation handles it. A different command read later
                    // replaces the remembered one.
                    if (_ExtCommandDelayTask != null && !_ExtCommandDelayTask.IsCompleted)
                    {
                        _Log?.Info($"external command delay task for {_RegistrationId} still running, will re read values when the tasks completes.");
                        _lastReadCommand = extCommand;
                    }
                    else
                    {
                        //Something changed, and the ext command is NOT the same as we've read the last time => Handle it!
                        HandleExternalCommand(extCommand);
                    }

                }
                catch (Exception e)
                {
                    // Any failure while reading or handling is logged and swallowed, so the
                    // event-driven callers never see it.
                    _Log?.Warning(e, $"SubAgent key name could not be converted to a Guid. KeyName: {_RegistrationId}.");
                }
            }
        }

        /// <summary>
        /// A null command does nothing, which ends the chain of windows when nothing was queued.
        /// </summary>
        private void HandleExternalCommand(ExternalCommand? externalCommand)
        {
            if (externalCommand != null)
            {
                _Log?.Info($"Raising {nameof(ExternalCommandReceived)} with command {externalCommand.Value} for {_RegistrationId}.");
                // Handlers are fired without waiting, with the registration Guid as the sender, so
                // they do not extend the time the lock is held.
                ExternalCommandReceived?.AsyncFireAndForget(_RegistrationId, externalCommand.Value, CancellationToken.None, _Log);
                DeleteExtCommand();

                // The continuation runs only if the delay completes without cancellation, so
                // disposing drops any queued command. It handles whatever command was queued
                // meanwhile, and that opens another window.
                _ExtCommandDelayTask = Task.Delay(_defaultCheckCommandDelay, _extCommandCheckCancellationSource.Token)
                                    .ContinueWith(x =>
                                    {
                                        _ExtCommandDelayTask = null;
                                        _Log?.Verbose($"external command delay task completed for {_RegistrationId}.");
                                        HandleExternalCommand(_lastReadCommand);
                                        _lastReadCommand = null;
                                    },
                                        _extCommandCheckCancellationSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
            }
        }
        private void DeleteExtCommand()
        {
            try
            {
                // Monitor locks are re-entrant on one thread, so calls from
                // CheckForExternalCommand, which already holds this lock, do not block.
                lock (_externalCommandLock)
                {
                    _RegistryWrapper.DeleteValue(_RegistrationPath, ExtCommandKey, true);
                    _Log?.Verbose($"Deleted ExtCommand from Registry: '{_RegistrationPath}'");
                }
            }
            catch (ArgumentException)
            {
                // this can happen, if we deleted the valuename successfully in the previous write-access, but for some reason failed to read it from registry.
                // NOOP
            }
            catch (Exception e)
            {
                _Log?.Warning(e, $"Exception while deleting SubAgent {_RegistrationPath} ExternalCommand {ExtCommandKey}.");
            }
        }
        #endregion

        #region IDisposable members
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Cancels the delay token before stopping and releasing the watcher, so no queued command
        /// is raised afterwards; repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    _extCommandCheckCancellationSource?.Cancel();
                    _registrationRegistryWatcher?.Stop();
                    _registrationRegistryWatcher?.Dispose();
                    _registrationRegistryWatcher = null;
                }

                IsDisposed = true;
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
