/*
 * Reads analytics template types, analysis templates and analysis results from the injected data
 * store and returns them as async streams of IAnalysisDatatypeItem. It also streams their change
 * records. Each read method builds a list of equality filters: client app and datatype always,
 * plus the item where one is given and specific. It appends any caller filters and asks the store
 * for an inner join between a parent table and its requesting-app-id child table. Rows of the
 * first returned table become items through CreateAnalysisDatatypeItemAsync, one at a time as the
 * consumer pulls them. The change methods forward to GetChangedItemsAsync with a table's
 * change-counter table plus its parent and child tables, and ChangedAnalysisAsync chains analysis
 * template changes with analysis result changes.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    ///     This class provides the data operations used to access the analytics data. Those
    ///     operations include reading items and reading changed items.
    /// </summary>
    /// <remarks>
    ///     The AnalyticsDataManager provides access to the analytics data. The DataManager
    ///     provides methods to access and query the database. It implements entity
    ///     methods for the various analytics data types.
    /// </remarks>
    [DtpPlugin("{7655467a-8988-4e0b-879a-db79ca2d6c4a}", "Analytics Data Manager Plugin", "Provides access to analytics data and entity methods")]
    [PluginRequires(
      Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}",
      Version = "3.5.13.8973",
      AllowDynamicResolving = true)]
    [DtpPublisher]
    [PublishedInterface(typeof (IDataManager))]
    public sealed class AnalyticsDataManager(
      IDataStore dataStore, IWorkflowPollRequests pollRequests, IDataManagerConnector dataManagerConnector)
      : BaseDataManager(dataStore), IDataManager
    {
      #region TemplateTypes
      /// <summary>
      ///     Retrieves TemplateTypeItems.
      /// </summary>
      /// <param name="ct">Cancellation token.</param>
      /// <returns>TemplateTypeItems</returns>
      public async IAsyncEnumerable<IAnalysisDatatypeItem> GetTemplateTypeItemsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IEnumerable<(IDbDataParameter Parameter, string Operator)>? additionalQueryParameters = null, [EnumeratorCancellation] CancellationToken ct = default)
      {
        (IDbDataParameter Parameter, IDbDataParameter RequestingAppIdParameter)[] criteria =
          [
                      (await CreateParameterAsync(IdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false),
              await CreateParameterAsync(RequestingAppIdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false))
          ];

        // Built-in filters go in first, each compared with "=". The client app and datatype
        // filters are always present, so every returned row matches both.
        var builder = new List<(IDbDataParameter Parameter, string Operator)>();
        builder.Add((await CreateParameterAsync(ClientAppIdColumnName, clientAppId, ct).ConfigureAwait(false), "="));
        builder.Add((await CreateParameterAsync(DatatypeIdColumnName, datatypeId, ct).ConfigureAwait(false) , "="));

        // The item filter is added only when the item is specific. With a non-specific
        // item, every item of that datatype visible to the client app is returned.
        if (itemId.IsSpecific)
          builder.Add((await CreateParameterAsync(TemplateTypeIdColumnName, itemId, ct).ConfigureAwait(false), "="));

        // queryParameters is the same list object as builder, so AddRange appends the caller's
        // entries after the built-in ones. For example, a non-specific item plus one extra filter
        // gives three entries (ClientAppId, DatatypeId, extra), while a specific item gives four.
        var queryParameters = builder;
        if (additionalQueryParameters is not null)
        {
          queryParameters.AddRange(additionalQueryParameters);
        }

        // The criteria pair holds parameters for the id and requesting-app-id columns, both with a
        // null value and AnsiString type. The filters travel separately as queryParameters, passed
        // with the And combiner.
        var dataset = await _dataStore.ReadRecordInnerJoinByIdAsync(
            TemplateTypes(), TemplateRequestingAppIds(), criteria, queryParameters, CombinerOperator.Operator.And, ct).
          ConfigureAwait(false);

        // A missing dataset, an empty table collection or a null first table ends the sequence
        // without items and without an exception.
        if (dataset is null || dataset.Tables?.Count == 0 || dataset.Tables[0] == null)
          yield break;

        // Only the first table is read. Rows are converted lazily as the consumer pulls, so a
        // consumer that stops early leaves the remaining rows unconverted.
        foreach (var row in dataset.Tables[0]!.AsEnumerable())
        {
          // Checking before each row lets a cancelled token stop the stream between rows with an
          // OperationCanceledException, even after the store call has finished.
          ct.ThrowIfCancellationRequested();
          var analysisDatatypeItem = await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false);
          yield return analysisDatatypeItem;
        }
      }

      /// <inheritdoc />
      public async IAsyncEnumerable<(long ChangeCounter, IAnalysisDatatypeItem Item)> ChangedTemplateTypeItemsAsync(
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken cancellationToken)
      {
        using CancellationTokenSource combined = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The linked source follows the caller's token. The using declaration disposes it when the
        // iterator completes or the consumer disposes the enumerator.
        CancellationToken combinedToken = combined.Token;

        // Change pairs are passed through unchanged. The counter table is
        // TemplateTypesChangeCounter, and the parent and child tables are the same ones the read
        // method joins.
        await foreach (var item in GetChangedItemsAsync(
                         TemplateTypesChangeCounter(),
                         datatypeId: datatypeId,
                         itemId: itemId,
                         from: from,
                         to: to,
                         parentTableName: TemplateTypes(),
                         childTableName: TemplateRequestingAppIds(),
                         ct: combinedToken).ConfigureAwait(false))
        {
          yield return item;
        }
      }

      #endregion

      #region AnaysisTemplates
      /// <summary>
      ///     Retrieves AnalysisTemplateItems.
      /// </summary>
      /// <param name="ct">Cancellation token.</param>
      /// <returns>AnalysisTemplateItems</returns>
      public async IAsyncEnumerable<IAnalysisDatatypeItem> GetAnalysisTemplateItemsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IEnumerable<(IDbDataParameter Parameter, string Operator)>? additionalQueryParameters = null, [EnumeratorCancellation] CancellationToken ct = default)
      {
        (IDbDataParameter Parameter, IDbDataParameter RequestingAppIdParameter)[] criteria =
          [
                      (await CreateParameterAsync(IdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false),
              await CreateParameterAsync(RequestingAppIdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false))
          ];

        // The filters are built the same way as for template types, but they target the analysis
        // template tables.
        var builder = new List<(IDbDataParameter Parameter, string Operator)>();
        builder.Add((await CreateParameterAsync(ClientAppIdColumnName, clientAppId, ct).ConfigureAwait(false), "="));
        builder.Add((await CreateParameterAsync(DatatypeIdColumnName, datatypeId, ct).ConfigureAwait(false), "="));

        // This is the same rule as for template types. The template id filter depends on the
        // item being specific.
        if (itemId.IsSpecific)
          builder.Add((await CreateParameterAsync(AnalysisTemplateIdColumnName, itemId, ct).ConfigureAwait(false), "="));

        // Caller filters again follow the built-in ones in the same list.
        var queryParameters = builder;
        if (additionalQueryParameters is not null)
        {
          queryParameters.AddRange(additionalQueryParameters);
        }

        // The join uses AnalysisTemplates as the parent and AnalysisTemplateRequestingAppIds as
        // the child.
        var dataset = await _dataStore.ReadRecordInnerJoinByIdAsync(
            AnalysisTemplates(), AnalysisTemplateRequestingAppIds(), criteria, queryParameters, CombinerOperator.Operator.And, ct).
          ConfigureAwait(false);

        // An absent or empty result gives an empty sequence.
        if (dataset is null || dataset.Tables?.Count == 0 || dataset.Tables[0] == null)
          yield break;

        // Each row is converted only when the consumer asks for the next item.
        foreach (var row in dataset.Tables[0]!.AsEnumerable())
        {
          ct.ThrowIfCancellationRequested();
          var analysisDatatypeItem = await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false);
          yield return analysisDatatypeItem;
        }
      }

      /// <inheritdoc />
      public async IAsyncEnumerable<(long ChangeCounter, IAnalysisDatatypeItem Item)>
        ChangedAnalysisTemplateTypeItemsAsync(
          DatatypeId datatypeId,
          ItemId itemId,
          DateTimeOffset from,
          DateTimeOffset to,
          [EnumeratorCancellation] CancellationToken cancellationToken)
      {
        using CancellationTokenSource combined = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The linked token lives only as long as this enumeration.
        CancellationToken combinedToken = combined.Token;

        // This uses the analysis template change-counter table, with the same parent and child
        // tables as GetAnalysisTemplateItemsAsync.
        await foreach (var item in GetChangedItemsAsync(
                         AnalysisTemplatesChangeCounter(),
                         datatypeId: datatypeId,
                         itemId: itemId,
                         from: from,
                         to: to,
                         parentTableName: AnalysisTemplates(),
                         childTableName: AnalysisTemplateRequestingAppIds(),
                         ct: combinedToken).ConfigureAwait(false))
        {
          yield return item;
        }
      }
      #endregion

      #region AnalysisResults
      /// <inheritdoc />
      public async IAsyncEnumerable<IAnalysisDatatypeItem> GetAnalysisResultsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        IEnumerable<(IDbDataParameter Parameter, string Operator)>? additionalQueryParameters = null,
        [EnumeratorCancellation] CancellationToken ct = default)
      {
        (IDbDataParameter Parameter, IDbDataParameter RequestingAppIdParameter)[] criteria =
          [
                (await CreateParameterAsync(IdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false),
              await CreateParameterAsync(RequestingAppIdColumnName, null, DbType.AnsiString, ct).ConfigureAwait(false))
          ];

        // This overload takes no item, so no item filter is added. Every result of the datatype
        // that matches the client app is returned.
        var builder = new List<(IDbDataParameter Parameter, string Operator)>();
        builder.Add((await CreateParameterAsync(ClientAppIdColumnName, clientAppId, ct).ConfigureAwait(false), "="));
        builder.Add((await CreateParameterAsync(DatatypeIdColumnName, datatypeId, ct).ConfigureAwait(false), "="));

        // Caller filters are appended after the two built-in ones.
        var queryParameters = builder;
        if (additionalQueryParameters is not null)
        {
          queryParameters.AddRange(additionalQueryParameters);
        }

        // The join uses AnalysisResults as the parent and AnalysisRequestingAppIds as the child,
        // through the id-based join call.
        var dataset = await _dataStore.ReadRecordInnerJoinByIdAsync(
            AnalysisResults(), AnalysisRequestingAppIds(), criteria, queryParameters, CombinerOperator.Operator.And, ct).
          ConfigureAwait(false);

        // An absent or empty result yields nothing.
        if (dataset is null || dataset.Tables?.Count == 0 || dataset.Tables[0] == null)
          yield break;

        // Cancellation is checked before each row is converted.
        foreach (var row in dataset.Tables[0]!.AsEnumerable())
        {
          ct.ThrowIfCancellationRequested();
          yield return await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false);
        }
      }

      /// <inheritdoc />
      public async IAsyncEnumerable<IAnalysisDatatypeItem> GetAnalysisResultsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IEnumerable<(IDbDataParameter Parameter, string Operator)>? additionalQueryParameters = null,
        [EnumeratorCancellation] CancellationToken ct = default)
      {
        (IDbDataParameter Parameter, IDbDataParameter RequestingAppIdParameter)[] criteria =
          [
                (await CreateParameterAsync("Id", null, DbType.AnsiString, ct).ConfigureAwait(false),
              await CreateParameterAsync("AnalysisResultsRowId", null, DbType.AnsiString, ct).ConfigureAwait(false))
          ];

        // This overload names its columns with string literals rather than the column-name
        // members. The item filter column is "ItemId", added only for a specific item.
        var builder = new List<(IDbDataParameter Parameter, string Operator)>();
        builder.Add((await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false), "="));
        builder.Add((await CreateParameterAsync("DatatypeId", datatypeId, ct).ConfigureAwait(false), "="));

        if (itemId.IsSpecific)
          builder.Add((await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(false), "="));

        var queryParameters = builder;
        if (additionalQueryParameters is not null)
        {
          queryParameters.AddRange(additionalQueryParameters);
        }

        // This uses the reference-based join with the combiner given as the string "AND". The
        // using declaration disposes the DataSet when the enumeration ends, after all rows have
        // been read.
        using var dataset = await _dataStore.ReadRecordInnerJoinByReferenceAsync(
            AnalysisResults(), AnalysisRequestingAppIds(), criteria, queryParameters, "AND", ct).
          ConfigureAwait(false);

        // The "is null or 0" pattern also treats a null Tables collection as empty, so the first
        // table is indexed only when one exists.
        if (dataset is null || dataset.Tables?.Count is null or 0 || dataset.Tables[0] == null)
          yield break;

        // Rows are converted and yielded one at a time while the dataset is still alive.
        foreach (var row in dataset.Tables[0]!.AsEnumerable())
        {
          ct.ThrowIfCancellationRequested();
          yield return await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false);
        }
      }

      /// <inheritdoc />
      public async IAsyncEnumerable<IAnalysisDatatypeItem> GetAnalysisResultsAsync(ClientAppId clientAppId, IEnumerable<(IDbDataParameter Parameter, string Operator)> queryParameters, IEnumerable<(IDbDataParameter Parameter, IDbDataParameter RequestingAppIdParameter)> criteria, CancellationToken ct = default)

      {
        // No built-in filters are added. The caller's query parameters and join criteria go to the
        // store exactly as given.
        var dataset = await _dataStore.ReadRecordInnerJoinByIdAsync(
            AnalysisResults(), AnalysisRequestingAppIds(), criteria, queryParameters, CombinerOperator.Operator.And, ct).
          ConfigureAwait(false);

        // An absent or empty result ends the sequence.
        if (dataset is null || dataset.Tables?.Count == 0 || dataset.Tables[0] == null)
          yield break;

        // Only the first table's rows are converted.
        foreach (var row in dataset.Tables[0]!.AsEnumerable())
        {
          ct.ThrowIfCancellationRequested();
          yield return await CreateAnalysisDatatypeItemAsync(row, ct).ConfigureAwait(false);
        }
      }

      /// <inheritdoc />
      public async IAsyncEnumerable<(long ChangeCounter, IAnalysisDatatypeItem Item)> ChangedAnalysisResultsAsync(
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken cancellationToken)
      {
        using CancellationTokenSource combined = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The linked token source is disposed when this iterator ends.
        CancellationToken combinedToken = combined.Token;

        // This uses the analysis results change-counter table with the results parent and
        // requesting-app-id child tables.
        await foreach (var item in GetChangedItemsAsync(
                         AnalysisResultsChangeCounter(),
                         datatypeId: datatypeId,
                         itemId: itemId,
                         from: from,
                         to: to,
                         parentTableName: AnalysisResults(),
                         childTableName: AnalysisRequestingAppIds(),
                         ct: combinedToken).ConfigureAwait(false))
        {
          yield return item;
        }
      }
      #endregion

      #region Analytics
      /// <inheritdoc />
      public async IAsyncEnumerable<(long ChangeCounter, IAnalysisDatatypeItem Item)> ChangedAnalysisAsync(
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        CancellationToken cancellationToken)
      {
        // All analysis template changes are yielded before any result change. The two streams are
        // chained, not reordered by change counter.
        await foreach (var item in ChangedAnalysisTemplateTypeItemsAsync(
                         datatypeId: datatypeId,
                         itemId: itemId,
                         from: from,
                         to: to,
                         cancellationToken: cancellationToken).ConfigureAwait(false))
        {
          yield return item;
        }

        // The results stream starts only after the template stream has completed, and it uses the
        // same datatype, item, time window and token.
        await foreach (var item in ChangedAnalysisResultsAsync(
                         datatypeId: datatypeId,
                         itemId: itemId,
                         from: from,
                         to: to,
                         cancellationToken: cancellationToken).ConfigureAwait(false))
        {
          yield return item;
        }
      }
      #endregion
    }
}
