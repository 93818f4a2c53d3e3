using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using System.Data;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Client.Framework.Common;
using System;
using Torritix.TechHub.Common;
using System.Threading;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using Torritix.TechHub.Analytics;
using DatatypeId = Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId;
using ItemId = Torritix.TechHub.Sdk.Common.Identifiers.ItemId;
using IDataReader = Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader;
using QueryParameter = System.ValueTuple<System.Data.IDbDataParameter, string>;

namespace Torritix.TechHub.DataManager;

/// <summary>
/// A data manager for instrumentation data.
/// </summary>
public sealed partial class InstrumentationDataManager : BaseDataManager, Torritix.TechHub.Instrumentation.IDataManager, IPrivateDataStreamingSupport
{
    /// <summary>
    /// Maps the current reader row to its row id, datatype and item; the reader must already be
    /// positioned on a row.
    /// </summary>
    private async Task<(long Id, DatatypeId DatatypeId, ICollectionDatatypeItem Item)> GetBlobFromReaderAsync(
		IDataReader reader,
		CancellationToken ct)
    {
		long id = reader.GetFieldValue<long>("Id");
		DatatypeId datatypeId = new DatatypeId(reader.GetFieldValue<string>("DatatypeId"));

		CollectionDatatypeItem item = new CollectionDatatypeItem
		{
			ItemId = ItemIdFromString(reader.GetFieldValue<string>("ItemId")),
			Timestamp = await GetTimestampWithOffsetAsync("(in memory)", reader.GetFieldValue<string>("Timestamp"), reader.GetFieldValue<string>("TimeZoneOffset"), ct),
			SerializedBlob = ParseByteArrayValue(reader.GetFieldValue<object>("Value")),
			Interval = reader.IsDBNull("Interval") ? null : ParseNullableInterval(reader.GetFieldValue<string>("Interval")),
			CollectionId = new CollectionId(reader.GetFieldValue<string>("CollectionId")),
			PluginId = Guid.Parse(reader.GetFieldValue<string>("PluginId")),
			PluginVersion = Version.Parse(reader.GetFieldValue<string>("PluginVersion"))
		};

		return (id, datatypeId, item);
	}

	public async IAsyncEnumerable<CollectionRequestData> LoadCollectionRequestsAsync ([EnumeratorCancellation] CancellationToken cancellationToken = default)
	{
		using CancellationTokenSource linkedSource = LinkToken(cancellationToken);

		// Reading waits until the manager has started, honouring the caller's token and the linked
		// source.
		await _notificationSupport.WaitForStartAsync(linkedSource.Token);
		_log.Trace("LoadCollectionRequestsAsync: Restoring collection requests...");

		// Only requests whose Expires is later than the current UTC time are read back, so expired
		// requests are never restored.
		QueryParameter[]? expiredParameter = [
			new(await CreateParameterAsync("Expires", DateTimeOffset.UtcNow, linkedSource.Token), ">")
		];

		using IDataReader? reader = await _scheduleRequests.ReadRecordStreamAsync(expiredParameter, "AND", cancellationToken: linkedSource.Token);

		// Without rows there is nothing to restore, so the sequence ends empty.
		if (reader is null || !reader.HasRows)
		{
			yield break;
		}

		while (await reader.ReadAsync(linkedSource.Token).ConfigureAwait(false))
		{
			// If Create throws ArgumentException, the error is logged and the malformed row is
			// skipped, so consumers never receive this default value.
			CollectionRequestData request = default!;

			try
			{
				request = CollectionRequestData.Create(
					new ClientAppId(reader.GetFieldValue<string>("ClientAppId")),
					new DatatypeId(reader.GetFieldValue<string>("DatatypeId")),
					ItemIdFromString(reader.GetFieldValue<string>("ItemId")),
					new CollectionRequestId(reader.GetFieldValue<string>("RequestId")),
					_nativeDataStore.ParseDateTimeDbFormat(reader.GetFieldValue<string>("Received")),
					TimeSpan.TryParse(reader.GetFieldValue<string>("Interval"),
						out TimeSpan interval) ? interval : throw FailedToParseColumnException("Interval"),
					TimeSpan.TryParse(reader.GetFieldValue<string>("Duration"),
						out TimeSpan duration) ? duration : throw FailedToParseColumnException("Duration"),
					CollectionReason.PluginRestored
				);

				_log.Trace($"LoadCollectionRequestsAsync: Request details: {
					JsonConvert.SerializeObject(request, Formatting.Indented)
				}");

				// Cancellation is checked after each request is built so a cancelled load stops
				// before yielding it.
				linkedSource.Token.ThrowIfCancellationRequested();
			}
			catch (ArgumentException ex)
			{
				_log.Error("Failed to create CollectionRequestData.").Debug(ex);
				continue;
			}

			yield return request;
		}
	}

	// Left out: IPrivateDataStreamingSupport has no SendOldestAsync and nothing calls it.
#if NOT_IN_INTERFACE
	async IAsyncEnumerable<long> IPrivateDataStreamingSupport.SendOldestAsync(IEnumerable<ICollectionDatatypeItem> items, DatatypeId datatypeId, [EnumeratorCancellation] CancellationToken cancellationToken)
	{
		// Cancelling either the caller's token or the datatype's streaming source stops the
		// transfer.
		CancellationTokenSource? linkedStreamingSource = LinkToken(cancellationToken, _streamingDatatypes.GetStreamingSource(datatypeId));
		using IEnumerator<ICollectionDatatypeItem>? iterator = items.GetEnumerator();

		try
		{
			while (iterator.MoveNext())
			{
				ICollectionDatatypeItem? item = iterator.Current;

				// Null entries in the input are skipped without a lookup.
				if (item is null)
				{
					continue;
				}

				QueryParameter[]? queryData = [(await CreateParameterAsync("DatatypeId", datatypeId.Id), "="),
					(await CreateParameterAsync("ItemId", item.ItemId.ToFullString()), "=")];

				using IDataReader? reader = await _nativeDataStore.ReadRecordStreamAsync(queryData, top: 1, orderByColumn: "Id", cancellationToken: linkedStreamingSource.Token);
				// A missing reader or an empty result yields null here, and the reader is left
				// positioned on the row that GetBlobFromReaderAsync reads next.
				long? id = (reader is null || !await reader.ReadAsync(linkedStreamingSource.Token).ConfigureAwait(false)) ? null : reader.GetFieldValue<long?>("Id");

				// The first item with no stored row ends the whole stream instead of skipping to
				// the next item.
				if (id is null)
				{
					yield break;
				}

				ICollectionDatatypeItem resolvedItem = (await GetBlobFromReaderAsync(reader!, linkedStreamingSource.Token)).Item;

				_log.Trace($"[{datatypeId}] Sending item {await _jsonUtility.SerializeAsync(item)}");
				await _streamingDatatypes.OfferAsync(resolvedItem, linkedStreamingSource.Token);

				// The yielded id is the stored row id of the item just offered.
				yield return (long)id;
			}
		}
		finally
		{
			// Runs however the enumeration ends, including early exit, cancellation or an
			// exception.
			_log.Info($"{nameof(InstrumentationDataManager)} gets SendOldestAsync call and will transfer oldest data from native data store to table {_streamingTableName} to linked data store. This data manager has stopped receiving newly collected data blobs.");
		}
	}
#endif
}
