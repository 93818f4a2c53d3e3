using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common.Utilities
{
    /// <summary>
    /// Helper that can be called into a plugin that will watch for admin state changes through the registry and set the datatype state
    /// </summary>
    public class AdminDatatypeStateWatcher<TMetadata> : IDisposable where TMetadata : IDatatypeMetadata
    {
        private readonly IMetadataAggregator<TMetadata> _metadata;
        private readonly IDatatypeStateManagement _state;
        private readonly IDtpLog _log;
        private readonly string _expectedKeyPath;
        private readonly string _expectedValueName;
        private readonly IDisposable? _watch;
        private readonly ConfigurationManager _configuration = new();
        private readonly CancellationTokenSource _tokenSource = new();
        private bool disposedValue;

        /// <summary>
        /// Create a new watcher, pointing to where to look in the registry for state events.
        /// </summary>
        /// <param name="owner">IMetadataAggregator and IDatatypeStateManagement owner</param>
        /// <param name="expectedKeyPath">Registry key to observer</param>
        /// <param name="expectedValueName">Registry value name to observe</param>
        /// <param name="log">Logger</param>
        public AdminDatatypeStateWatcher(object owner, string expectedKeyPath, string expectedValueName, IDtpLog log)
            : this(owner as IMetadataAggregator<TMetadata>, owner as IDatatypeStateManagement, expectedKeyPath, expectedValueName, log)
        {

        }

        /// <summary>
        /// Create a new watcher, pointing to where to look in the registry for state events.
        /// </summary>
        /// <param name="metadata">Metadata aggregator</param>
        /// <param name="state">State manager</param>
        /// <param name="expectedKeyPath">Registry key to observer</param>
        /// <param name="expectedValueName">Registry value name to observe</param>
        /// <param name="log">Logger</param>
        public AdminDatatypeStateWatcher(IMetadataAggregator<TMetadata> metadata, IDatatypeStateManagement state, string expectedKeyPath, string expectedValueName, IDtpLog log)
        {
            // The object-based constructor casts owner with 'as', so an owner lacking either
            // interface arrives here as null and fails with ArgumentNullException.
            ArgumentNullException.ThrowIfNull(metadata);

            ArgumentNullException.ThrowIfNull(state);

            _metadata = metadata;
            _state = state;
            _log = log;

            _expectedKeyPath = expectedKeyPath;
            _expectedValueName = expectedValueName;

            try
            {
                _watch = _configuration.Watch(_expectedKeyPath, _expectedValueName, OnRegistryStateSettingChanged);
            }
            catch (Exception exc)
            {
                // Without the watch no admin state change is applied, but the owner still works.
                _log.Warning(exc, "Cannot watch the registry for admin state changes");
            }
        }

        /// <summary>
        /// Ignores changes to any other key or value name, null data and empty strings. Both name
        /// comparisons are ordinal and case-sensitive.
        /// </summary>
        private void OnRegistryStateSettingChanged(string keyPath, string? valueName, object data)
        {
            if (!string.Equals(keyPath, _expectedKeyPath) ||
            !string.Equals(valueName, _expectedValueName) ||
            data == null ||
            (data is string s && s == ""))
            {
                return;
            }

            try
            {
                if (valueName is not null)
                {
                    // Deletion comes before parsing, so it is attempted even for a request that
                    // then fails to parse or to apply.
                    _configuration.DeleteValue(keyPath, valueName);
                }
                // Data that is not a string throws InvalidCastException here, and the catch below
                // logs it.
                string adminValueData = (string)data;

                string? datatypeName = null;
                DatatypeState newState;

                // Split the string across | into the datatype name and the state.
                string[]? values = adminValueData.Split("|");
                // Expects exactly 'Name|State'. 'A|B|C' yields three parts and is rejected, while
                // 'A|' yields two parts and then fails on the empty state.
                if (values is null || values.Length != 2)
                {
                    throw new NotSupportedException("Cannot parse the state from " + adminValueData);
                }
                datatypeName = values[0];
                string stateSetting = values[1];
                // TryParse is case-sensitive here and also accepts numeric text.
                if (!Enum.TryParse(stateSetting, out newState))
                {
                    throw new NotSupportedException($"Cannot parse state value {stateSetting} to DatatypeState");
                }

                _log.Info($"Admin requested state change of {datatypeName} to {newState}");

                SyncHelper.Synchronize(Task.Run(async () =>
                {
                    var datatypes = await _metadata.GetAllDatatypeMetadataAsync(_tokenSource.Token);
                    // Names match ignoring case and the first match wins, so 'abc' and 'ABC'
                    // select the same datatype.
                    var metadata = datatypes.FirstOrDefault(x => string.Equals(x.Name, datatypeName, StringComparison.InvariantCultureIgnoreCase));
                    var id = metadata?.DatatypeId;
                    if (id is null)
                    {
                        throw new NotSupportedException("Cannot find datatype id for " + datatypeName);
                    }
                    // The shared token lets Dispose cancel a lookup or state change that is still
                    // in progress.
                    await _state.SetDatatypeStateAsync(
                            id,
                            newState,
                            UserRole.Admin,
                            _tokenSource.Token);
                }, _tokenSource.Token));
            }
            catch (Exception exc)
            {
                // Parse failures end here as a warning and do not propagate to the caller.
                _log.Warning(exc, "An error occurred while handling an admin state change");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first one.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _watch?.Dispose();
                    // Cancel must come before Dispose, because cancelling a disposed source throws
                    // ObjectDisposedException.
                    _tokenSource.Cancel();
                    _tokenSource.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
