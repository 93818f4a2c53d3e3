/*
 * Handles client-facing plugin requests for analytics datatypes by passing each call to an
 * injected manager: analysis runs, alert assessment and configuration, datatype item reads and
 * writes, data streams, and file locker transfers. Most public methods first await
 * _notificationSupport.WaitForStartAsync and then ValidateClientRegisteredAsync, so no manager is
 * reached before startup finishes or for an unregistered client. Item reads and file operations
 * also call ValidateIsNotStreamingAsync. Item reads go to the client through _dataTransferServer
 * and come back as JSON, while inserts, archives and deletes become metadata lists built by
 * _dataManager and are sent to the core data map; the streaming methods skip these gates and
 * delegate straight to _dataReporting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Platform.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Analytics;

[DtpPlugin("{e42712de-b325-4513-961f-46d454d00e43}", "Analytics Client Request Handler Plugin",
		"Server-side client SDK for client registration, unregistration and other operations related to Analytics datatypes")]
[DtpPublisher]
[PluginRequires(Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c7be32e6-670a-4e0d-8752-c895859bbe0b}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PublishedInterface(typeof(IClientRequestHandler))]
[DependencyKnownTypes(typeof(IAnalysisManager), typeof(IAlertManager), typeof(IDataManager), typeof(ISecureFileStorePlugin))]
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler
{
	/// <summary>
	///     Runs the monthly analysis on the specified client application ID for the specified datatype, item, and month and year.
	/// </summary>
	/// <param name="clientAppId">The client application ID.</param>
	/// <param name="datatypeId">The datatype ID.</param>
	/// <param name="itemId">The item ID.</param>
	/// <param name="monthAndYear">The month and year.</param>
	/// <param name="ct">The cancellation token.</param>
	public async IAsyncEnumerable<IAnalysisDatatypeItem> RunMonthlyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset monthAndYear, [EnumeratorCancellation] CancellationToken ct = default)
	{
		// The start wait runs before the registration check, so a call made during startup waits
		// instead of failing validation.
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

		// The month is turned into a DateOnly with ToDateOnly before it reaches the analysis
		// manager. The whole result collection is awaited before the first item is yielded, so
		// callers receive nothing until the analysis completes.
		var results = await _analysisManager.RunMonthlyAnalysisAsync(clientAppId, datatypeId, itemId, monthAndYear.ToDateOnly(), ct);

		// The analysis results are passed through whole, in the order returned.
		foreach (var result in results)
		{
			yield return result;
		}
	}

	/// <summary>
	///     Runs the weekly analysis on the specified client application ID for the specified datatype and item, for the week starting on the specified day.
	/// </summary>
	/// <param name="clientAppId">The client application ID.</param>
	/// <param name="datatypeId">The datatype ID.</param>
	/// <param name="itemId">The item ID.</param>
	/// <param name="firstDayOfWeek">The first day of the week.</param>
	/// <param name="ct">The cancellation token.</param>
	public async IAsyncEnumerable<IAnalysisDatatypeItem> RunWeeklyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset firstDayOfWeek, [EnumeratorCancellation] CancellationToken ct = default)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

		// firstDayOfWeek is converted to a DateOnly but not adjusted here, so the caller must
		// supply the actual first day of the week it wants analysed.
		var results = await _analysisManager.RunWeeklyAnalysisAsync(clientAppId, datatypeId, itemId, firstDayOfWeek.ToDateOnly(), ct);

		// The weekly results are passed through the same way as the monthly ones.
		foreach (var result in results)
		{
			yield return result;
		}
	}

	/// <summary>
	/// Asks the client for every item that matches the selector and yields the items parsed from
	/// the client's JSON reply.
	/// </summary>
	public async IAsyncEnumerable<DatatypeItem> GetAllDatatypeItemsAsync(ClientAppId clientAppId, DatatypeItemSelector datatypeSelector, [EnumeratorCancellation] CancellationToken ct = default)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
		// Item reads are refused while streaming is active, whereas the analysis methods above
		// skip this check.
		await base.ValidateIsNotStreamingAsync().ConfigureAwait(false);

		// The selector's item metadata list is sent to the client along with the full-retrieval
		// request.
		var selectorMetadata = await _dataManager.GetSelectorMetadataAsync(datatypeSelector, ct).ConfigureAwait(false);

		var httpResponse = await _dataTransferServer.SendRequestAndDataToClientAsync(clientAppId, datatypeSelector, ClientRequestType.DatatypeItems.FullRetrieval, selectorMetadata.DatatypeItemMetadataList, ct).ConfigureAwait(false);

		// The whole response body is read into one string before parsing, so a large result set is
		// held in memory all at once.
		var itemsJson = await httpResponse.Content.ReadAsStringAsync(ct).ConfigureAwait(false);

		// The root must be a JSON array; EnumerateArray throws InvalidOperationException for any
		// other kind of value, and an empty array yields no items.
		var data = JsonDocument.Parse(itemsJson).RootElement;

		foreach (var jsonElement in data.EnumerateArray())
		{
			// Each element is converted only when the consumer asks for the next item, so a bad
			// element fails partway through the enumeration and not at the start.
			yield return JsonSerializationHelper.FromJsonElement<DatatypeItem>(jsonElement);
		}
	}

	/// <summary>
	/// Fetches exactly one item through an AppDataStore select request rather than the
	/// full-retrieval path used by GetAllDatatypeItemsAsync.
	/// </summary>
	public async Task<DatatypeItem> GetSingleDatatypeItemAsync(ClientAppId clientAppId, DatatypeItemSelector datatypeSelector, CancellationToken ct = default)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
		await base.ValidateIsNotStreamingAsync().ConfigureAwait(false);

		// Select is split on commas to count the ids. For example, "a,b" gives two values, so no
		// filter is sent. "a" gives one value, so the filter is built from the datatype id and
		// "a".
		var values = datatypeSelector.Select.SplitUsingComma();
		JToken filterToken;
		if (values.Count > 1)
		{
			filterToken = null!;
		}
		else
		{
			// SerializeObject returns a string, and the implicit conversion to JToken wraps it as
			// a string value, so Filter carries the JSON text rather than a JSON object.
			filterToken = Newtonsoft.Json.JsonConvert.SerializeObject(new
			{
				dataTypeId = datatypeSelector.DatatypeId.ToString(),
				itemId = datatypeSelector.Select
			});
		}

		// Database is taken from datatypeSelector.ClientAppId, while the request itself is routed
		// with the clientAppId argument; MustFindOne asks for exactly one match.
		var selectDataRequestAppObject = new SelectDataRequestAppObject
		{
			Database = datatypeSelector.ClientAppId.ToString(),
			Collection = ServerCommunicationConstants.Database.AppDataStore.IndividualItemsCollection,
			Filter = filterToken,
			MustFindOne = true,
			ClientExpectsNoData = false,
			FalseOrSkipFromObject = true, //We pass 'true' here because this is a /api/AppData/SelectSingleItemFromDataStore call
		};

		var responseString = await _dataTransferServer.SendRequestAndDataToClientAsync(clientAppId, selectDataRequestAppObject, ClientRequestType.AppDataStore.SelectDataRequest, ct).ConfigureAwait(false);

		// The ! only silences the nullable warning; a null deserialization result is still
		// returned to the caller as null.
		return JsonSerializationHelper.Deserialize<DatatypeItem>(responseString)!;
	}

	/// <summary>
	///     Check if an alert for the given presence/datatype combination that was triggered is behaving in the intended manner based
	///     on the definition
	/// </summary>
	/// <param name="presenceId">The id of the presence with which the alert is associated.  For example, "Security".</param>
	/// <param name="datatypeId">The id of the datatype against which the values for the alert will be compared.  For example, "CPUTemperatureAlert".</param>
	/// <param name="phectStartTime">The datetime that represents the start time of the incident that was detected by Pheonix.</param>
	/// <param name="phectEndTime">The datetime that represents the end time of the incident that was detected by Pheonix.</param>
	/// <param name="ct">The cancellation token.</param>
	/// <exception cref="NotSupportedException">Thrown if thisos does not support this operation</exception>
	/// <exception cref="PlatformException">Thrown if the plugin encounters an error</exception>
	public async Task<AlertAssessmentResult> AssessAlertBehavior(PresenceId presenceId, DatatypeId datatypeId, DateTimeOffset phectStartTime, DateTimeOffset? phectEndTime, CancellationToken ct = default)
	{
		// Only the start wait applies here; this method takes no client id, so there is no
		// registration or streaming check.
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		return await _alertManager.AssessAlertBehaviorAsync(presenceId, datatypeId, phectStartTime, phectEndTime, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Converts the items to a metadata list and stores it in Redis under the individual-items
	/// collection with the insert operation name. The list is returned so the caller can send that
	/// same list on afterwards.
	/// </summary>
	private async Task<IMetadataList<IDatatypeItemMetadata>> SaveDatatypeItemsToRedisAsync(IEnumerable<DatatypeItem> items, ClientAppId clientAppId, DatatypeId datatypeId, Sif sif, DateOnly eventDate, DateOnly? endDate, CancellationToken ct = default)
	{
		var metadata = await _dataManager.ConvertDatatypeItemsToMetadataListAsync(items, clientAppId, datatypeId, sif, eventDate, endDate, ct).ConfigureAwait(false);
		await _dataManager.StoreClientRequestWithQueryAndDataInRedisAsync(clientAppId, ServerCommunicationConstants.Database.AppDataStore.IndividualItemsCollection, "SendDatatypeItemsForInsert", metadata, ct).ConfigureAwait(false);
		return metadata;
	}

	public async Task SaveDatatypeItemAsync(ClientAppId clientAppId, DatatypeId datatypeId, DatatypeItem singleItem, Sif sif, DateOnly eventDate, DateOnly? endDate, CancellationToken ct = default)
	{
		// If it isn't anything, only data from a proprietary sif is allowed to send individual items at once
		if (await _dataManager.IsAutomatedReadingsEnabledAsync(ct).ConfigureAwait(false) ||
			await _dataManager.IsUpsellEnabledAsync(ct).ConfigureAwait(false) ||
			sif is { IsAnySif: false, IsProprietarySif: false })
		{
			// This rejection happens before the start wait and registration check, so it can fire
			// even while the plugin is still starting. It is thrown when either setting is
			// enabled, or when the sif is non-null with both flags false.
			throw new FrameworkException(1, IdConstants.FrameworkErrorId, FrameworkException.CreateUserFriendlyExceptionMessage(
				"There was an error while trying to send a value for the datatype '{0}'.  If 'UpsellEnabled' or 'AutomatedReadingsEnabled' the client is set to automatically send events.  If SIF is not an proprietary SIF or promiscuous view key SIF both individual and bulk item send are rejected.",
				datatypeId));
		}

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

		// The single item is wrapped in a one-element collection so the bulk Redis helper can be
		// reused.
		var metadata = await SaveDatatypeItemsToRedisAsync([singleItem], clientAppId, datatypeId, sif, eventDate, endDate, ct).ConfigureAwait(false);

		// Storing in Redis must come first; the same metadata and operation name are then sent to
		// the core data map.
		await _dataManager.SendRedisClientRequestToCoreDataMapAsync(clientAppId, metadata, ServerCommunicationConstants.Database.AppDataStore.IndividualItemsCollection, "SendDatatypeItemsForInsert", ct).ConfigureAwait(false);
	}

	public async Task ArchiveDatatypeItemsAsync(ClientAppId clientAppId, DatatypeId datatypeId, IEnumerable<string> itemIds, CancellationToken ct = default)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

		// Cancellation is checked again after the awaited gates, so a cancel that arrives during
		// validation stops the call before any metadata is built.
		ct.ThrowIfCancellationRequested();

		var metadata = await _dataManager.ConvertDatatypeItemIdsToMetadataListAsync(itemIds, clientAppId, datatypeId, ct).ConfigureAwait(false);
		// Unlike the insert path, archiving skips the Redis step and sends the metadata straight
		// to the core data map with the archive operation name.
		await _dataManager.SendClientRequestToCoreDataMapAsync(clientAppId, metadata, ServerCommunicationConstants.Database.AppDataStore.IndividualItemsCollection, "SendDatatypeItemsForArchive", ct).ConfigureAwait(false);
	}

	public async Task DeleteDatatypeItemsAsync(ClientAppId clientAppId, DatatypeId datatypeId, IEnumerable<string> itemIds, CancellationToken ct = default)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

		ct.ThrowIfCancellationRequested();

		var metadata = await _dataManager.ConvertDatatypeItemIdsToMetadataListAsync(itemIds, clientAppId, datatypeId, ct).ConfigureAwait(false);
		// Same route as archiving; only the operation name differs, and that name alone selects
		// deletion.
		await _dataManager.SendClientRequestToCoreDataMapAsync(clientAppId, metadata, ServerCommunicationConstants.Database.AppDataStore.IndividualItemsCollection, "SendDatatypeItemsForDelete", ct).ConfigureAwait(false);
	}

	public async Task<IAlertDatatypeConfigurationData> GetAlertConfigurationAsync(ClientAppId clientAppId, DatatypeId datatypeId, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(clientAppId, ct);

		// The alert manager returns stored metadata, and the data manager then converts it to the
		// typed configuration returned to the caller.
		var metadata = await _alertManager.GetAlertConfigurationAsync(clientAppId, datatypeId, ct)
			.ConfigureAwait(false);

		return await _dataManager.ConvertMetadataToDatatypeItemAsync<IAlertDatatypeConfigurationData>(metadata, ct);
	}

	#region Data Streaming

	public async Task<DataStreamScope> BeginStreamingDataAsync(ClientAppId clientAppId, DatatypeId datatypeId, bool isRealtime, CancellationToken ct)
	{
		// The reporting service opens the streams and returns their ids; no start, registration or
		// streaming checks run in any of the streaming methods.
		var streamIds = await _dataReporting.BeginStreamingDataAsync(clientAppId, datatypeId, isRealtime, ct).ConfigureAwait(false);

		// build the scope object for the return -- scope object identifies the stream instance that this caller can target if the data is bulk, or fifo
		return new DataStreamScope
		{
			BulkStreamId = streamIds.BulkStreamId,
			FifoStreamId = streamIds.FifoStreamId,
			DatatypeId = datatypeId,
			EvaluationType = isRealtime ? DataEvalType.Realtime : DataEvalType.Aggregated
		};
	}

	public async Task<bool> EndStreamingDataAsync(DataLimits writeLimits, Guid? deviceGuid, bool crashClient, CancellationToken ct)
	{
		// The success flag from the reporting service is returned unchanged.
		return await _dataReporting.EndStreamingDataAsync(writeLimits, deviceGuid, crashClient, ct).ConfigureAwait(false);
	}

	public async Task SendStreamItemsAsync(Guid streamId, IEnumerable<DatatypeItem> items, Sif sif, CancellationToken ct)
	{
		// The bulk send passes the sif on without the permission check that SendStreamItemAsync
		// applies.
		await _dataReporting.SendStreamItemsAsync(streamId, items, sif, ct).ConfigureAwait(false);
	}

	public async Task SendStreamItemAsync(Guid streamId, DatatypeItem item, Sif sif, CancellationToken ct)
	{
		// If it isn't anything, only data from a proprietary sif is allowed to send individual items at once
		if (sif is { IsAnySif: false, IsProprietarySif: false })
		{
			// This check reads only the sif flags; unlike SaveDatatypeItemAsync, it ignores the
			// upsell and automated readings settings.
			throw new FrameworkException(1, IdConstants.FrameworkErrorId, FrameworkException.CreateUserFriendlyExceptionMessage("You do not have the permission to send data when using any Sif.  Please either specify you are using a proprietary Sif, or include the view key."));
		}

		await _dataReporting.SendStreamItemAsync(streamId, item, sif, ct).ConfigureAwait(false);
	}

	#endregion

	#region File Upload/Download Wrappers
	/// <summary>
	/// Every file wrapper below applies the same three gates, start wait, registration and
	/// not-streaming, in that order, before delegating to _dataManager. This one always passes
	/// false as the third argument.
	/// </summary>
	public async Task<FileLocator?> GetUploadFileLockerAsync(ClientAppId id, FileLockerCreationRequestModel.FileRetentionLocation retentionLocation, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetFileLockerInformationAsync(id, retentionLocation,false, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// The file and locker are passed to the data manager unchanged; the returned Guid comes from
	/// that manager.
	/// </summary>
	public async Task<Guid> UploadFileAsync(ClientAppId id, FileInfo fileInfo, IFileLocator locator, CancellationToken ct)
	{

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.UploadFileAsync(id, fileInfo, locator, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// A null result is returned unchanged to the caller.
	/// </summary>
	public async Task<FileLockerDescriptor?> GetFileDescriptorAsync(ClientAppId id, Guid fileDescriptorId, CancellationToken ct)
	{

		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetFileDescriptorAsync(id, fileDescriptorId, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// The size arrives as an int, so the data manager decides how sizes beyond int range are
	/// reported.
	/// </summary>
	public async Task<int> GetDownloadFileSizeAsync(ClientAppId id, Guid fileDescriptorId, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetDownloadFileSizeAsync(id, fileDescriptorId, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// pathToDownload is passed through unchanged; the FileInfo returned is whatever the data
	/// manager produces for that path.
	/// </summary>
	public async Task<FileInfo> DownloadFileAsync(ClientAppId id, Guid fileDescriptorId, string pathToDownload, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.DownloadFileAsync(id, fileDescriptorId, pathToDownload, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Returns the file content as a string, or null if the data manager returns null.
	/// </summary>
	public async Task<string?> GetDownloadFileContentAsync(ClientAppId id, Guid fileDescriptorId, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetDownloadFileContentAsync(id, fileDescriptorId, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// The file is identified by both the store Guid and the file Guid; attributeElements may be
	/// null and is passed on as is.
	/// </summary>
	public async Task DeclareFileAvailableAsync(ClientAppId id, Guid fileStoreGuid, Guid fileId, IEnumerable<IAttributeElement>? attributeElements, FileLockerCreationRequestModel.FileRetentionLocation retainLocation, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		await _dataManager.DeclareFileAvailableAsync(id, fileStoreGuid, fileId, attributeElements, retainLocation, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Reports the total store size for the client as an int, as returned by the data manager.
	/// </summary>
	public async Task<int> GetTotalFileStoreSizeAsync(ClientAppId id, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetTotalFileStoreSizeAsync(id, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Unlike GetDownloadFileSizeAsync, this one locates the file by store and file Guid rather
	/// than by descriptor id.
	/// </summary>
	public async Task<int> GetFileSizeAsync(ClientAppId id, Guid fileStoreGuid, Guid fileId, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
		await ValidateClientRegisteredAsync(id, ct).ConfigureAwait(false);
		await ValidateIsNotStreamingAsync().ConfigureAwait(false);

		return await _dataManager.GetFileSizeAsync(id, fileStoreGuid, fileId, ct).ConfigureAwait(false);
	}
	#endregion 
	
	/// <summary>
	/// Lazily yields every fifth element, counting from the first. For example, 12 inputs give the
	/// elements at positions 0, 5 and 10, and an empty input gives nothing.
	/// </summary>
	private static IEnumerable<T> ResultFilter<T>(IEnumerable<T> oldResults)
	{
		var index = 0;
		foreach (var result in oldResults)
		{
			if (index++ % 5 == 0)
				yield return result;
		}
	}
}
