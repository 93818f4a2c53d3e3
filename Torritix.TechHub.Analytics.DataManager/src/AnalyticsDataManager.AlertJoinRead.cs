/*
 * Reads stored health alerts for one client app and datatype, optionally narrowed to a single item
 * or by extra caller filters, by inner-joining alert results with their requesting-app records.
 * Filters are built as parameter and operator pairs and combined with AND by the data store. Each
 * matching row is turned into an alert item and streamed together with its raw Parameters text.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    /// Analytics Data Manager
    ///
    /// Data manager that provides access to analytics data, i.e.
    /// health alerts
    ///
    /// </summary>
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager,
        IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement,
        IDatatypeStatePersistence, IConfigurationProfilePersistence, IAgentPlugin, IFrameworkPlugin
    {
        /// <summary>
        /// Lazily yields one tuple per joined row, so the query runs only when enumeration starts;
        /// the second value is the row's Parameters column as text.
        /// </summary>
        private async IAsyncEnumerable<(IAlertDatatypeItem, string)> ReadAlertDatatypeItemsAsync(
            ClientAppId clientAppId,
            DatatypeId datatypeId,
            ItemId itemId,
            IEnumerable<(IDbDataParameter, string)> additionalQueryParameters,
            [EnumeratorCancellation] CancellationToken ct)
        {
            // Both join parameters carry a null value and serve only as the column pair of the
            // join, linking the Id of the results record to the AlertResultsRowId of the
            // requesting-app record.
            IDbDataParameter idParameter = await CreateParameterAsync("Id", null, DbType.AnsiString, ct).ConfigureAwait(false);
            IDbDataParameter referenceParameter = await CreateParameterAsync("AlertResultsRowId", null, DbType.AnsiString, ct).ConfigureAwait(false);
            (IDbDataParameter, IDbDataParameter)[] joinParameters = { (idParameter, referenceParameter) };

            // Every filter here uses "=", and since they are joined with AND, a row must match
            // both the client app and the datatype.
            var queryParameters = new List<(IDbDataParameter, string)>
            {
                (await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false), "="),
                (await CreateParameterAsync("DatatypeId", datatypeId, ct).ConfigureAwait(false), "=")
            };
            // A non-specific item id adds no item filter, so alerts for all items of the datatype
            // are returned.
            if (itemId.IsSpecific)
            {
                queryParameters.Add((await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(false), "="));
            }
            // Extra filters keep their own operators; null adds nothing.
            if (additionalQueryParameters != null)
            {
                queryParameters.AddRange(additionalQueryParameters);
            }

            using DataSet dataSet = await _dataStore.ReadRecordInnerJoinByReferenceAsync(
                AlertResults(), AlertRequestingAppIds(), joinParameters, queryParameters, "AND", ct).ConfigureAwait(false);

            // A missing or empty result ends the sequence with no items instead of failing.
            if (dataSet == null
                || (dataSet.Tables?.Count ?? 0) == 0
                || dataSet.Tables[0] == null
                || (dataSet.Tables[0]?.Rows?.Count ?? 0) == 0
                || dataSet.Tables[0].Rows[0] == null)
            {
                yield break;
            }

            foreach (DataRow row in dataSet.Tables[0].AsEnumerable())
            {
                // Cancellation is checked before each row so a long result can be stopped between
                // items.
                ct.ThrowIfCancellationRequested();
                IAlertDatatypeItem item = await CreateAlertDatatypeItemAsync(row, ct);
                // Field<string> gives null when the Parameters column holds a database null.
                yield return (item, row.Field<string>("Parameters"));
            }
        }
    }
}
