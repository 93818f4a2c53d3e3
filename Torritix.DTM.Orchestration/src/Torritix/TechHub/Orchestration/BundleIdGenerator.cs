/*
 * Builds a bundle id that is the same for a given device and calendar day. The service tag is
 * fetched once through the client request handler and cached in a static field. It is then
 * combined with the date and hashed into a deterministic GUID.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Orchestration
{
    public class BundleIdGenerator
    {
        private readonly IClientRequestHandler _clientRequestHandler;
        private readonly ClientAppId _appId = ApplicationContracts.ApplicationGuid("DTMOrchestrator");
        /// <summary>
        /// Static, so every instance shares the tag. A blank value keeps being refetched on later
        /// calls.
        /// </summary>
        private static string? _serviceTag;

        public BundleIdGenerator(IClientRequestHandler clientRequestHandler)
        {
            _clientRequestHandler = clientRequestHandler;
        }

        public async Task<BundleId> RetrieveBundleIdAsync(DateTime dateTime, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (string.IsNullOrWhiteSpace(_serviceTag))
            {
                // A null response leaves the tag null, which makes the check below throw.
                _serviceTag = (await _clientRequestHandler.CollectSingleAsync<SystemInformation>(_appId, cancellationToken).ConfigureAwait(false))?.ServiceTag;
            }

            if (string.IsNullOrWhiteSpace(_serviceTag))
            {
                throw new InvalidOperationException("The service tag could not be retrieved.");
            }

            // Only the date part is used, so any two times on the same day with the same tag
            // produce the same GUID under the empty namespace.
            var value = $"{dateTime.Date:yyyy-MM-dd}{_serviceTag}";
            var guid = DeterministicGuid.Create(Guid.Empty, value);

            return new BundleId(guid);
        }
    }
}
