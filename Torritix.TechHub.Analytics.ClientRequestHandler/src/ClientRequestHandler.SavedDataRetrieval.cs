/*
 * Three async streams pass saved analysis and alert records from the data manager through to
 * callers. Each checks that the client app is registered, then gets a linked cancellation token
 * source from PublicMethodCommonInitialCode and yields the data manager's items one at a time,
 * unchanged. Because these are async iterators, none of this work starts until the caller first
 * advances the stream.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IAppRegistration = Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler.IAppRegistration;


namespace Torritix.TechHub.Analytics
{
    public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>,
        IAppRegistration
    {
        /// <summary>
        /// Streams daily saved analysis items for one datatype and item over the range, each paired
        /// with its long row id.
        /// </summary>
        public async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveDailySavedAnalysisDataWithIdsAsync(
            ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // Registration is checked before any data is requested, so an unregistered client gets
            // no items.
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            // This call passes only the token, unlike the two alert methods, which also pass the
            // client id. The source is disposed when enumeration ends, whether it completes, fails
            // or the caller stops early.
            using var linkedTokenSource = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);

            // Using await using means the data manager's enumerator is released even if the
            // consumer abandons the stream partway.
            await using var e = DataManager.RetrieveDailySavedAnalysisDataWithIdsAsync(datatypeId, itemId,
                range, linkedTokenSource.Token).ConfigureAwait(false).GetAsyncEnumerator();
            while (await e.MoveNextAsync())
            {
                yield return e.Current;
            }
        }

        /// <summary>
        /// The saved alerts of the range that were made for the client, with their marker values.
        /// </summary>
        public async IAsyncEnumerable<(IAlertDatatypeItem Item, string GroupName)> RetrieveSavedAlertDataForClientAsync(
            ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

            // This await foreach does the same as the manual enumerator loops in the other two
            // methods.
            await foreach (var rec in DataManager.RetrieveSavedAlertDataForClientAsync(clientAppId, datatypeId, itemId, range, linkedTokenSource.Token).ConfigureAwait(false))
            {
                yield return rec;
            }
        }

        /// <summary>
        /// Streams saved alerts by their row ids, each paired with its datatype id.
        /// </summary>
        public async IAsyncEnumerable<(DatatypeId, IAlertDatatypeItem)> RetrieveSavedAlertDataAsync(
            ClientAppId clientAppId, IEnumerable<long> rowIds, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

            // The client id is used only for the registration check and token setup. Only the row
            // ids go to the data manager.
            await using var e = DataManager.RetrieveSavedAlertDataAsync(rowIds, linkedTokenSource.Token).ConfigureAwait(false).GetAsyncEnumerator();
            while (await e.MoveNextAsync())
            {
                yield return e.Current;
            }
        }
    }
}
