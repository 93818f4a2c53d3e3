/*
 * Implements IPlatinumClientSdk without real transmission. Initialization, proxy and subscription
 * calls complete immediately. LogEventAsync hands out a fresh random TransmissionId and reports it
 * as Completed through TransmissionStatusUpdated. GetTransmissionStatusAsync answers Completed for
 * the most recently logged id, whatever id is asked about.
 */
using System;
using Torritix.DTM.Client.Platinum;
using Torritix.DTM.Common;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DCF.UA.Bradbury.API.Plugin
{
    /// <summary>
    /// A stub SDK to fill in when an SDK isn't there - pretty much no-ops everything
    /// </summary>
    internal class StubPlatinumClientSdk : IPlatinumClientSdk
    {
        public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

#pragma warning disable CS0067, CS0414
        /// <summary>
        /// One transmitter instance placed in every status this stub builds.
        /// </summary>
        private Transmitter _transmitter = new StubTransmitter();

        public event EventHandler<TransmissionUpdatedEventArgs> TransmissionStatusUpdated;

        public Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Id from the latest LogEventAsync call, overwritten by each call and shared across
        /// callers.
        /// </summary>
        private TransmissionId _lastTransmissionId;

        public Task<TransmissionStatus> GetTransmissionStatusAsync(TransmissionId transmissionId, CancellationToken ct = default)
        {
            // Ignores transmissionId and reports the last logged id as Completed.
            return Task.FromResult(new TransmissionStatus(_lastTransmissionId, _transmitter,
                TransmissionState.Completed));
        }

        public Task InitializeAsync(ClientAppId appId, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

        public Task InitializeAsync(ClientAppId appId, InitializationOptions initializationOptions, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

        public Task<TransmissionId> LogEventAsync(string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct)
        {
            try
            {
                // The finally block raises the update after the id is stored and the completed
                // task is created. Subscribers therefore see the new id synchronously, before the
                // caller awaits the result.
                this._lastTransmissionId = new TransmissionId(Guid.NewGuid().ToString());
                return Task.FromResult(this._lastTransmissionId);
            }
            finally
            {
                TransmissionStatusUpdated?.Invoke(this, new TransmissionUpdatedEventArgs(new TransmissionStatus(this._lastTransmissionId, this._transmitter,
                    TransmissionState.Completed)));
            }
        }

        public Task ResetProxySettingsAsync(CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

        public Task SubscribeToTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

        public Task UnsubscribeFromTransmissionUpdatesAsync(TransmissionId transmissionId, CancellationToken ct = default)
        {
            return Task.CompletedTask;
        }

#pragma warning restore CS0067, CS0414

        /// <summary>
        /// Equals returns true for any transmitter, so statuses built by this stub never differ by
        /// transmitter.
        /// </summary>
        internal class StubTransmitter : Transmitter
        {
            public override bool Equals(Transmitter other)
            {
                return true;
            }
        }
    }
}
