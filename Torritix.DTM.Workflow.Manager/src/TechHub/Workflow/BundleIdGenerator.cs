/*
 * Produces per-day bundle identifiers for one machine from a single shared instance.
 * InitializeAsync must run first: it stores the request handler, app id and log, then fetches the
 * machine's service tag. RetrieveBundleId later combines that tag with a calendar day into a
 * deterministic GUID. Failures are logged and rethrown unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Client.Framework.Security;


namespace Torritix.TechHub.Workflow
{
    public sealed class BundleIdGenerator
    {
        /// <summary>
        /// Lazy builds the one instance on first access to Instance; its default mode lets only one
        /// thread run the factory.
        /// </summary>
        private static readonly Lazy<BundleIdGenerator> _instance = new(() => new BundleIdGenerator());

        private IClientRequestHandler? _clientRequestHandler;

        private ClientAppId _clientAppId;

        private string _serviceTag;

        private IDtpLog _log;

        private BundleIdGenerator()
        {
        }

        public static BundleIdGenerator Instance => _instance.Value;

        public async Task InitializeAsync(IClientRequestHandler clientRequestHandler, ClientAppId clientAppId, IDtpLog dtpLog)
        {
            var debug = new DebugEx(dtpLog);

            _clientRequestHandler = clientRequestHandler;
            _clientAppId = clientAppId;
            _log = dtpLog;
            try
            {

                // If this throws, the handler, app id and log stay assigned but the tag stays
                // unset, so bundle generation keeps failing until initialization succeeds.
                _serviceTag = await RetrieveServiceTagAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Error initializing BundleIdGenerator");
                throw;
            }
        }

        private async Task<string> RetrieveServiceTagAsync()
        {
            try
            {
                var systemInfo = await _clientRequestHandler.CollectSingleAsync<SystemInformation>(_clientAppId, CancellationToken.None).ConfigureAwait(false);
                return systemInfo.ServiceTag;
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Error retrieving service tag");
                throw;
            }

        }

        /// <summary>
        /// A blank or missing tag means initialization never finished, so no ID is produced.
        /// </summary>
        public BundleId RetrieveBundleId(DateTime dateTime, CancellationToken cancellationToken)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(_serviceTag))
                    throw new InvalidOperationException("The service tag could not be retrieved.");

                // Only the date part is used, with no time-zone conversion, so any two times on
                // the same calendar day give the same input.
                var combinedInput = $"{dateTime.Date:yyyy-MM-dd}{_serviceTag}";
                // The same day and tag always hash to the same GUID under the empty namespace, so
                // repeated calls agree.
                return new BundleId(DeterministicGuid.Create(Guid.Empty, combinedInput));
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Error generating bundle ID");
                throw;
            }
        }
    }
}
