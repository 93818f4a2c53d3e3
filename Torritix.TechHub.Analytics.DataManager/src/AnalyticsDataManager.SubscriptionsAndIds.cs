/*
 * Streams two kinds of records out of the analytics data store as async sequences, each after
 * waiting for the notification support to report it has started. The first reads alert
 * subscription rows, either for one client or unfiltered, and turns each row into an
 * AlertSubscription by parsing its text columns. The second runs one lookup per analysis item,
 * matched on datatype, item id and timestamp, and yields the numeric Id of every matching result
 * row. Both read their rows lazily and check the linked cancellation token before each yielded
 * value.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.DataManager
{
	public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
	{
		#region Conversion.
		public async IAsyncEnumerable<AlertSubscription> RetrieveAlertSubscriptionRequestsForClientAsync(ClientAppId? clientAppId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
		{
			// The using disposes the linked source when enumeration completes, throws or is
			// disposed early, so the token stays valid for every await below.
			using var linkedTokenSource = LinkToken(cancellationToken);
			var linkedToken = linkedTokenSource.Token;

			await _notificationSupport.WaitForStartAsync(linkedToken).ConfigureAwait(continueOnCapturedContext: false);

			IEnumerable<(IDbDataParameter Value, string Operator)>? clientAppIdParams = null;
			// With no client id the parameter list stays null and the trace reports a read across
			// all clients; with an id, one equality parameter filters on ClientAppId.
			if(clientAppId is null)
			{
				_log.Trace(nameof(RetrieveAlertSubscriptionRequestsForClientAsync) + ": Retrieving alert subscriptions requests for all clients...");
			}
			else
			{
				_log.Trace(nameof(RetrieveAlertSubscriptionRequestsForClientAsync) + $": Retrieving alert subscriptions requests by client {clientAppId}...");
				clientAppIdParams =
				[
					(await CreateParameterAsync("ClientAppId", clientAppId, linkedToken).ConfigureAwait(false), "=")
				];
			}

			using var subscriptionData = await _dataStore.ReadRecordByReferenceAsync(AlertSubscriptions(), clientAppIdParams, "AND", linkedToken).ConfigureAwait(false);

			DataTable? subscriptionTable = subscriptionData?.Tables?[0];
			// A missing data set, missing table or table without rows ends the stream without
			// yielding anything.
			if (subscriptionTable is null || !subscriptionTable.AsEnumerable().Any())
			{
				// No subscriptions found.
				yield break;
			}

			foreach (DataRow dataRow in subscriptionTable.AsEnumerable())
			{
				// Cancellation is checked per row because the consumer may stop pulling long after
				// the query returned.
				linkedToken.ThrowIfCancellationRequested();

				ClientAppId rowClientAppId = new(dataRow.Field<string>("ClientAppId")!);
				DatatypeId rowDatatypeId = new(dataRow.Field<string>("DatatypeId")!);
				ItemId? rowItemId = ItemIdFromString(dataRow.Field<string>("ItemId")!);
				string? parameters = dataRow.Field<string>("Parameters")!;
				// Received is stored as text in the data store's own date format, so the store
				// parses it back rather than DateTimeOffset.Parse.
				DateTimeOffset received = await _dataStore.ParseDateTimeDbFormatAsync(dataRow.Field<string>("Received")!, linkedToken).ConfigureAwait(continueOnCapturedContext: false);

				// Duration is stored as TimeSpan text, so "01:30:00" becomes 90 minutes;
				// unparseable text throws, ending the stream after any rows already yielded.
				if (!TimeSpan.TryParse(dataRow.Field<string>("Duration")!, out TimeSpan duration))
				{
					throw new ArgumentException("Failed to parse column \"Duration\" while loading alert subscription request");
				}
				
				var details = new AlertSubscription(
					ClientAppId: rowClientAppId,
					DatatypeId: rowDatatypeId,
					ItemId: rowItemId,
					Parameters: parameters,
					Received: received,
					Duration: duration
				);

				_log.Trace("Reconstructed request details: " + Newtonsoft.Json.JsonConvert.SerializeObject(details, Newtonsoft.Json.Formatting.Indented));

				yield return details;
			}
		}
		#endregion Conversion.
	}
	public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
	{
		#region Conversion.
		/// <summary>
		/// Ids come out in item order; an item with no matching row adds nothing, and one with
		/// several adds all of them.
		/// </summary>
		public async IAsyncEnumerable<long> RetrieveAnalysisDataIdsAsync(DatatypeId datatypeId, IEnumerable<IAnalysisDatatypeItem> items, [EnumeratorCancellation] CancellationToken cancellationToken = default)
		{
			using var linkedTokenSource = LinkToken(cancellationToken);
			var linkedToken = linkedTokenSource.Token;

			await _notificationSupport.WaitForStartAsync(linkedToken);

			foreach (var item in items)
			{
				linkedToken.ThrowIfCancellationRequested();

				_log.Trace($"Finding the row id for {datatypeId}, {item.ItemId}, {item.Timestamp}");

				var queryParams = new List<(IDbDataParameter Value, string Operator)>
				{
					( await CreateParameterAsync("DatatypeId", datatypeId, linkedToken), "=" ),
					( await CreateParameterAsync("ItemId", item.ItemId, linkedToken), "=" ),
					( await CreateParameterAsync("Timestamp", item.Timestamp, linkedToken), "=" ),
				}
				.Where(p => !(p is { Value: null, Operator: null }));

				using var data = await _dataStore.ReadRecordByReferenceAsync(AnalysisResults(), queryParams, "AND", linkedToken);

				// A null table collection is reported as a store failure naming the datatype, item
				// id and timestamp that were queried.
				DataTable table = data.Tables?[0] ?? throw new Torritix.TechHub.Sdk.Exceptions.DataManager.DataStoreException($"Failed to retrieve any tables for {datatypeId}, {item.ItemId}, {item.Timestamp}");
				foreach (var datarow in table.AsEnumerable())
				{
					linkedToken.ThrowIfCancellationRequested();

					yield return datarow.Field<long>("Id");
				}
			}
		}
		#endregion Conversion.
	}
}
