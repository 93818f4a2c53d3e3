using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Analytics;

#if CLASHING_VERSION // the kept pieces declare the base class and interfaces
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>,
IClientRequestHandler, IAppRegistration, IStreamingSupport, IDataStreaming,
IInitializationNotificationSupport, ISecureFileStoreClient
#else
public partial class ClientRequestHandler
#endif
{
// Left out: these members stand, in the form their callers match, in the other ClientRequestHandler pieces.
#if CLASHING_VERSION
    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveClientAnalysisDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAnalysisForClientAsync(clientAppId, datatypeId, itemId, new TimeRange(fromTime, toTime), ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveDailyClientAnalysisDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct)
    {
        // Midnight is built from the calendar fields of date with the server's current offset, so
        // date's own offset is ignored. Example: day 5 at 23:30 +02:00 on a server at -05:00 gives
        // day 5 00:00 -05:00 up to day 6 00:00 -05:00.
        var fromTime = new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeOffset.Now.GetLocalUtcOffset());
        // The window is always exactly 24 hours because the offset stays fixed. On a day when the
        // local offset changes, the window does not line up with the local calendar day. The
        // offset is also taken for the current instant, not for the requested date.
        var toTime = fromTime + TimeSpan.FromDays(1);

        return RetrieveClientAnalysisDataAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveAnalysisDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAnalysisAsync(clientAppId, datatypeId, itemId, new TimeRange(fromTime, toTime), ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveDailyAnalysisDataAsync(
         ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct)
    {
        // Same local-midnight rule as the daily client analysis query: date's own offset is
        // replaced by the server's current offset.
        var fromTime = new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeOffset.Now.GetLocalUtcOffset());
        // Fixed 24-hour window from local midnight.
        var toTime = fromTime + TimeSpan.FromDays(1);

        return RetrieveAnalysisDataAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveClientAlertDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAlertForClientAsync(clientAppId, datatypeId, itemId, new TimeRange(fromTime, toTime), ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId, (IAlertDatatypeItem? rowItem, string fileStoreFilename) item)> RetrieveClientAlertDataAsync(
        ClientAppId clientAppId, ISet<DatatypeItemSelector> datatypes, TimeRange range, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAlertForClientAsync(clientAppId, datatypes, range, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveDailyClientAlertDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct)
    {
        // date.Date keeps only the calendar day and drops the time and offset, so this gives the
        // same midnight as the Year/Month/Day form used in the other daily methods.
        var localDate = new DateTimeOffset(date.Date, DateTimeOffset.Now.GetLocalUtcOffset());
        // AddDays(1) on a value with a fixed offset adds exactly 24 hours.
        var toTime = localDate.AddDays(1);

        return RetrieveClientAlertDataAsync(clientAppId, datatypeId, itemId, localDate, toTime, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId, (IAlertDatatypeItem? rowItem, string fileStoreFilename) item)> RetrieveDailyClientAlertDataAsync(
        ClientAppId clientAppId, ISet<DatatypeItemSelector> datatypes, DateTimeOffset date, CancellationToken ct)
    {
        // The token is linked and checked when the method is called, not when enumeration starts.
        // A request that is already cancelled therefore throws here, before any enumerable is
        // returned.
        ct = this.LinkToken(ct).Token;
        ct.ThrowIfCancellationRequested();

        // Same local-midnight rule as the other daily methods; only the calendar day of date is
        // used.
        var localDateTime = new DateTimeOffset(date.Date, DateTimeOffset.Now.GetLocalUtcOffset());
        var toDateTime = localDateTime.AddDays(1);
        var range = new TimeRange(localDateTime, toDateTime);
        return RetrieveClientAlertDataAsync(clientAppId, datatypes, range, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveAlertDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAlertAsync(clientAppId, datatypeId, itemId, new TimeRange(fromTime, toTime), ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId,
        (IAlertDatatypeItem? rowItem, string fileStoreFilename) item)> RetrieveAlertDataAsync(
            ClientAppId clientAppId, ISet<DatatypeItemSelector> datatypes, TimeRange range, [EnumeratorCancellation] CancellationToken ct)
    {
        return RetrieveAlertAsync(clientAppId, datatypes, range, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveDailyAlertDataAsync(
         ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct)
    {
        var fromTime = new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeOffset.Now.GetLocalUtcOffset());
        var toTime = fromTime + TimeSpan.FromDays(1);

        return RetrieveAlertDataAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId,
        (IAlertDatatypeItem? rowItem, string fileStoreFilename) item)> RetrieveDailyAlertDataAsync(
            ClientAppId clientAppId,  ISet<DatatypeItemSelector> datatypes, DateTimeOffset date, CancellationToken ct)
    {
        // The token is linked and checked eagerly, so cancellation surfaces at call time rather
        // than on the first MoveNextAsync.
        ct = this.LinkToken(ct).Token;
        ct.ThrowIfCancellationRequested();
        // Built from the calendar fields with the server's current offset; date's own offset and
        // time of day are dropped.
        var localDate = new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeOffset.Now.GetLocalUtcOffset());
        // The range covers 24 hours starting at that local midnight.
        var toTime = localDate + TimeSpan.FromDays(1);
        var range = new TimeRange(localDate, toTime);
        return RetrieveAlertDataAsync(clientAppId, datatypes, range, ct);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(
        ClientAppId clientAppId, DatatypeId datatypeId,
                ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The row ids come from the same query as the WithIds variant. The projection keeps only
        // the item, so both methods return the same rows.
        return RetrieveSavedAnalysisWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken).Select(i => i.item);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveDailySavedAnalysisDataForClientAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Same projection: the daily query runs with ids, and the row id is discarded here.
        return RetrieveDailySavedAnalysisWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken).Select(i => i.item);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        return RetrieveSavedAnalysisWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)> RetrieveDailySavedAnalysisDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        return RetrieveDailySavedAnalysisWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(long rowId, IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveDailySavedAlertDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Flattens the nested (rowId, (rowItem, fileStoreFilename)) tuple into one three-field
        // tuple. rowItem may be null, in which case only the file name carries data.
        return RetrieveDailySavedAlertWithIdsForClientAsync(clientAppId, clientAppId, datatypeId, itemId, range, cancellationToken)
            .Select(i => (i.rowId, i.item.rowItem, i.item.fileStoreFilename));
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveSavedAlertDataForClientAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        return RetrieveSavedAlertWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken).Select(i => i.item);
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(long rowId, IAlertDatatypeItem? rowItem, string fileStoreFilename)> RetrieveSavedAlertDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Same flattening as the daily variant. The order of rows is whatever the underlying query
        // yields.
        return RetrieveSavedAlertWithIdsForClientAsync(clientAppId, datatypeId, itemId, range, cancellationToken)
            .Select(i => (i.rowId, i.item.rowItem, i.item.fileStoreFilename));
    }

    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataAsync(ClientAppId clientAppId, IEnumerable<long> rowIds, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        return RetrieveSavedAnalysisForClientAsync(clientAppId, rowIds, cancellationToken);
    }
#endif

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAnalysisDataRowIdsForClientAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken)
    {
        // This overload defaults to RawData. Call the overload that takes a retrievalOption for
        // any other option.
        return await RetrieveAnalysisDataRowIdsForClientAsync(clientAppId, datatypeId, itemId, range, TelemetryAnalyticsRetrievalOption.RawData, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAnalysisDataRowIdsForClientAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {

        // The registration check runs with the caller's raw token, before the linked source
        // exists. An unregistered client fails here, before anything reaches the data manager.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        // The source is disposed when the method exits. This is only correct because the data
        // manager call is awaited inside the method; returning the task directly would dispose the
        // token while the query is still running.
        using var cts = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);
        // This client-scoped variant passes clientAppId both to the initial setup and to the data
        // manager.
        return await DataManager.RetrieveAnalysisDataRowIdsAsync(clientAppId, datatypeId, itemId, range, retrievalOption, cts.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAnalysisDataRowIdsAsync(ClientAppId clientAppId,
     DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken)
    {
        // Defaults to RawData, like the client-scoped overload.
        return await RetrieveAnalysisDataRowIdsAsync(clientAppId, datatypeId, itemId, range, TelemetryAnalyticsRetrievalOption.RawData, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAnalysisDataRowIdsAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        // Registration is still required, even though the id is not forwarded to the data store
        // below.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
        // This overload of the initial setup does not receive clientAppId.
        using var cts = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);
        // Passes a null client id, so the data manager query is not tied to the caller.
        // clientAppId is used only for the registration check above. The cast to ClientAppId?
        // picks the nullable overload.
        return await DataManager.RetrieveAnalysisDataRowIdsAsync(null, datatypeId, itemId, range, retrievalOption, cts.Token).ConfigureAwait(false);
    }

// Left out: these members stand, in the form their callers match, in the other ClientRequestHandler pieces.
#if CLASHING_VERSION
    /// <inheritdoc />
    public IAsyncEnumerable<(DatatypeId datatypeId, IAlertDatatypeItem? item)> RetrieveSavedAlertDataAsync(ClientAppId clientAppId, IEnumerable<long> rowIds, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        return RetrieveSavedAlertForClientAsync(clientAppId, rowIds, cancellationToken);
    }
#endif

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAlertDataRowIdsForClientAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken)
    {
        // Defaults to RawData.
        return await RetrieveAlertDataRowIdsForClientAsync(clientAppId, datatypeId, itemId, range, TelemetryAnalyticsRetrievalOption.RawData, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAlertDataRowIdsForClientAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        // Validate first: an unregistered client throws before the linked token source is created.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
        // The linked source must outlive the awaited call below; the using declaration disposes it
        // after the result is returned.
        using var cts = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);
        // Alert row ids scoped to the calling client.
        return await DataManager.RetrieveAlertDataRowIdsAsync(clientAppId, datatypeId, itemId, range, retrievalOption, cts.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAlertDataRowIdsAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken)
    {
        // Defaults to RawData.
        return await RetrieveAlertDataRowIdsAsync(clientAppId, datatypeId, itemId, range, TelemetryAnalyticsRetrievalOption.RawData, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<List<long>> RetrieveAlertDataRowIdsAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        // Registration is checked even though the query below is not scoped to this client.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
        using var cts = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);
        // A null client id means the data manager is not given the caller's id for this lookup.
        return await DataManager.RetrieveAlertDataRowIdsAsync(null, datatypeId, itemId, range, retrievalOption, cts.Token).ConfigureAwait(false);
    }
}
