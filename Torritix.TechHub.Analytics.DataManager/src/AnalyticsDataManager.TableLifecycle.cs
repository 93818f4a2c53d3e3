/*
 * Opens or creates the analytics data manager's tables through the data store, keeps each table
 * reference in a field, and hands those fields out through accessors that throw while a field is
 * still null. CreateAnalyticsTablesAsync must therefore run before any accessor is used. A data
 * store condition handler sets a flag when the store reports an error and rebuilds the tables on
 * the next running condition, holding a spin lock while it does so. Periodic cleanup deletes
 * expired results and subscriptions. Configuration profile updates wait for the start signal
 * before using the profile helper that table creation assigns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Analytics.DataManager
    {
    public sealed partial class AnalyticsDataManager : BaseDataManager, IAgentPlugin, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement, IDatatypeStatePersistence, IConfigurationProfilePersistence
        {
        #region temporary RegisteredObject tables for data manager

        /// <summary>   Async creation of Analytics data manager tables. </summary>
        /// <remarks>   
        /// Will create the following tables...
        ///   - TABLE AnalysisResults            (for analytics results)
        ///   - TABLE AlertResults               (for alert results)
        ///   - TABLE AnalysisIdsReference       (for DataStore id scheme to enable targeted deletion)
        ///   - TABLE AlertIdsReference          (for resultsRowId scheme to enable targeted deletion)
        ///   - TABLE AnalysisRequestingAppIds   (for tracking requesting analysis client application ids in AnalysisResults)
        ///   - TABLE AlertRequestingAppIds      (for tracking requesting alert client application ids in AlertResults)
        ///   - TABLE CustomAlerts               (for persistence/updatability of custom alert)
        ///   - TABLE AlertSubscriptions         (for state tracking of Analytics.Plugin alert subscriptions that persist across restarts of the client) </remarks>
        ///
        /// <param name="cancellationToken">    Token for cancelling the operation if needed. </param>
        ///
        /// <returns>   A Task. </returns>
        private async Task CreateAnalyticsTablesAsync(CancellationToken cancellationToken)
            {
            //
            // The following are persistence tables for this data manager

            ColumnInfo[] AnalysisResultsColumns =
                {
                new ColumnInfo {Name = "Id",                   Type = typeof(long),           Constraint = ColumnConstraint.PrimaryKey},
                new ColumnInfo {Name = "DatatypeId",           Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ItemId",               Type = typeof(string),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Value",                Type = typeof(string),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "FromTime",             Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ToTime",               Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Timestamp",            Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "TimeZoneOffset",       Type = typeof(TimeSpan),       Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AnalysisId",           Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AnalysisType",         Type = typeof(int),            Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AnalysisScore",        Type = typeof(double),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "InputQuality",         Type = typeof(double),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "CollectionDetails",    Type = typeof(string),         Constraint = ColumnConstraint.None},
                new ColumnInfo {Name = "PluginId",             Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "PluginVersion",        Type = typeof(string),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Current",              Type = typeof(bool),           Constraint = ColumnConstraint.None}
                };

            // Note: schema change from version 0.0.0.8 to 0.0.0.9 - now allows 'Null' values in provided instrumentation
            // Note: schema change from version 0.0.0.9 to 0.0.0.10 - the 'Current' flag that SaveAnalysisDatatypeAsync writes
            _analysisResults = await _dataStore.CreateTableReferenceAsync("AnalysisResults", new VersionInfo(0, 0, 0, 10), AnalysisResultsColumns, CreationDisposition.OpenOrCreate, cancellationToken);

            // Alert rows carry the same item, value, time range and plugin columns as analysis
            // rows, and add the alert id, three integer type codes and a required Parameters
            // string. CollectionDetails and AnalysisDetails are the only columns here that may be
            // null. Like every table in this method, it is requested with OpenOrCreate together
            // with the schema version written beside it.
            ColumnInfo[] AlertResultsColumns =
                {
                new ColumnInfo {Name = "Id",                   Type = typeof(Int64),          Constraint = ColumnConstraint.PrimaryKey},

                new ColumnInfo {Name = "DatatypeId",           Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ItemId",               Type = typeof(string),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Value",                Type = typeof(string),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Timestamp",            Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "TimeZoneOffset",       Type = typeof(TimeSpan),       Constraint = ColumnConstraint.NotNull},

                new ColumnInfo {Name = "AlertId",              Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AlertType",            Type = typeof(int),            Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ComputedAlertType",    Type = typeof(int),            Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AlertParameterType",   Type = typeof(int),            Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Parameters",           Type = typeof(string),         Constraint = ColumnConstraint.NotNull},

                new ColumnInfo {Name = "FromTime",             Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ToTime",               Type = typeof(DateTimeOffset), Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AlertScore",           Type = typeof(Double),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "InputQuality",         Type = typeof(Double),         Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "CollectionDetails",    Type = typeof(string),        Constraint = ColumnConstraint.None},
                new ColumnInfo {Name = "AnalysisDetails",      Type = typeof(string),         Constraint = ColumnConstraint.None},
                new ColumnInfo {Name = "PluginId",             Type = typeof(Guid),           Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "PluginVersion",        Type = typeof(string),         Constraint = ColumnConstraint.NotNull}
                };

            // Note: schema change from version 1.0.0.1 to 1.0.0.2 - now allows 'Null' values in provided instrumentation
            // Note: schema change from version 1.0.0.4 to 1.0.0.5 - now the Value field is defined as a string (for all types).
            // Note: schema change from version 1.0.0.5 to 1.0.0.6 - added AlertParameterType field that identifies the Parameter's Object Type (e.g. IAlertParameterRange, IAlertParameterDuration, IAlertParameterValue)
            // Note: schema change from version 1.0.0.6 to 1.0.0.7 - added ComputedAlertType. For analysis generated alerts, this value will migrate AlertType value, if the AlertType is 4000
            _alertResults = await _dataStore.CreateTableReferenceAsync("AlertResults", new VersionInfo(1, 0, 0, 7), AlertResultsColumns, CreationDisposition.OpenOrCreate, cancellationToken);


            // Pairs a client application id with an Int64 row id and stores nothing else. The
            // index can only be added after the table reference is stored, because
            // AddIndexByReferenceAsync takes that reference. The index is declared NotUnique, so
            // it does not constrain the pair of columns to be unique.
            ColumnInfo[] analysisRequestingAppIdsColumns =
                {
                new ColumnInfo {Name = "ClientAppId",  Type = typeof(Guid),  Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AnalysisResultsRowId", Type = typeof(Int64), Constraint = ColumnConstraint.NotNull}
                };

            //schema change from version 0.0.0.0 - 0.0.0.1 - recording an analysisResultsRowId instead of analysisResultsId
            _analysisRequestingAppIds = await _dataStore.CreateTableReferenceAsync("AnalysisRequestingAppIds", new VersionInfo(0, 0, 0, 1), analysisRequestingAppIdsColumns, CreationDisposition.OpenOrCreate, cancellationToken);

            // Note: schema change from version 0.0.0.0 to 0.0.0.1 - now tracking client appIds that request analysis
            await _dataStore.AddIndexByReferenceAsync(_analysisRequestingAppIds,
               new IDbDataParameter[]
               {
                    await CreateParameterAsync("ClientAppId", null, DbType.AnsiString, cancellationToken),
                    await CreateParameterAsync("AnalysisResultsRowId", null, DbType.AnsiString, cancellationToken) // changing from 'AnalysisResultsId' to 'AnalysisResultsRowId'
               },
               UniqueIndexBehavior.NotUnique, cancellationToken);


            // ClientAppIds and AlertResultsRowId (AlertResultsRowId instead of AlertResultsId) 
            ColumnInfo[] alertRequestingAppIdsColumns =
                {
                new ColumnInfo {Name = "ClientAppId",  Type = typeof(Guid),  Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "AlertResultsRowId", Type = typeof(Int64), Constraint = ColumnConstraint.NotNull}
                };

            // Note: schema change from version 0.0.0.0 to 0.0.0.1 - recording an alertResultsRowId instead of alertResultsId
            _alertRequestingAppIds = await _dataStore.CreateTableReferenceAsync("AlertRequestingAppIds", new VersionInfo(0, 0, 0, 1), alertRequestingAppIdsColumns, CreationDisposition.OpenOrCreate, cancellationToken);

            // Note: schema change from version 0.0.0.0 to 0.0.0.1 - now tracking client appIds that request alerts
            await _dataStore.AddIndexByReferenceAsync(_alertRequestingAppIds,
               new IDbDataParameter[]
               {
                    await CreateParameterAsync("ClientAppId", null, DbType.AnsiString, cancellationToken),
                    await CreateParameterAsync("AlertResultsRowId", null, DbType.AnsiString, cancellationToken) // changing from 'AlertResultsId' to 'AlertResultsRowId'
               },
               UniqueIndexBehavior.NotUnique, cancellationToken);

            //============================

            // 
            // The following are supporting APIs to assist with targeted deletion
            //

            ColumnInfo[] analysisColumnsReference =
                   {
                new ColumnInfo {Name = "AnalysisId",                    Type = typeof(Guid),               Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "InstrumentationResultsRowId",   Type = typeof(Int64),              Constraint = ColumnConstraint.NotNull}
                };

            // Note: schema change from version 0.0.0.3 to 0.0.0.4 - renaming 'InstrumentationResultsId' to 'InstrumentationResultsRowId' to be more descriptive.
            _analysisIdsReference = await _dataStore.CreateTableReferenceAsync("AnalysisIdsReference", new VersionInfo(0, 0, 0, 4), analysisColumnsReference, CreationDisposition.OpenOrCreate, cancellationToken);

            // AlertId, TableName, ResultsRowId
            ColumnInfo[] alertColumnsReference =
                   {
                new ColumnInfo {Name = "AlertId",     Type = typeof(Guid),    Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "TableName",   Type = typeof(String),  Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "ResultsRowId",Type = typeof(Int64),   Constraint = ColumnConstraint.NotNull}
                };

            // Note: schema change from version 0.0.0.1 to 0.0.0.2 - renaming 'ResultsId' to 'ResultsRowId' to be more descriptive.
            _alertIdsReference = await _dataStore.CreateTableReferenceAsync("AlertIdsReference", new VersionInfo(0, 0, 0, 2), alertColumnsReference, CreationDisposition.OpenOrCreate, cancellationToken);

            //============================
            // 
            // The remaining tables are related to Solution insights state persistence tables
            //

            ColumnInfo[] datatypesColumns =
                {
                new ColumnInfo {Name = "DatatypeId",            Type = typeof(Guid),               Constraint = ColumnConstraint.Unique},
                new ColumnInfo {Name = "Name",                  Type = typeof(String),             Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Version",               Type = typeof(Version),            Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "State",                 Type = typeof(Int32),              Constraint = ColumnConstraint.NotNull}
                };

            // DatatypeId is the only column marked Unique, so each datatype id has at most one
            // state row. Version is stored as a System.Version and State as an Int32.
            _datatypes = await _dataStore.CreateTableReferenceAsync("AnalyticsDatatypes", new VersionInfo(0, 0, 0, 1), datatypesColumns, CreationDisposition.OpenOrCreate, cancellationToken);


            // create configuration profiles helper
            _configurationProfiles = await ConfigurationProfileDataManagerHelper.CreateAsync(_dataStore, _log, "Analytics", cancellationToken);

            // RequestId is unique per custom alert. ItemId is the only column here that may be
            // null. Received, Expires and Duration are all required.
            ColumnInfo[] customAlertsColumns =
                {
                new ColumnInfo {Name ="RequestId",      Type= typeof(Guid),             Constraint=ColumnConstraint.Unique},
                new ColumnInfo {Name ="ClientAppId",    Type= typeof(Guid),             Constraint=ColumnConstraint.NotNull},
                new ColumnInfo {Name ="DatatypeId",     Type= typeof(Guid),             Constraint=ColumnConstraint.NotNull},
                new ColumnInfo {Name ="ItemId",         Type= typeof(string),           Constraint=ColumnConstraint.None},
                new ColumnInfo {Name = "Received",      Type = typeof(DateTimeOffset),  Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Expires",       Type = typeof(DateTimeOffset),  Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Duration",      Type = typeof(TimeSpan),        Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Parameters",    Type = typeof(string),          Constraint = ColumnConstraint.NotNull},
                new ColumnInfo {Name = "Subscription",  Type = typeof(string),          Constraint = ColumnConstraint.NotNull}
                };

            // The awaits in this method run one after another. If any call throws or is cancelled,
            // the fields assigned after it keep their previous values, and on a first run they
            // stay null, so their accessors throw.
            _customAlerts = await _dataStore.CreateTableReferenceAsync("CustomAlerts", new VersionInfo(0, 0, 0, 1), customAlertsColumns, CreationDisposition.OpenOrCreate, cancellationToken);


            // Unlike CustomAlerts, Duration may be null here. RemoveExpiredAlertSubscriptionAsync
            // treats Timeout.InfiniteTimeSpan as a subscription that never expires.
            ColumnInfo[] alertSubscriptionColumns =
                {
                new ColumnInfo { Name = "ClientAppId",  Type = typeof(Guid),          Constraint = ColumnConstraint.NotNull },
                new ColumnInfo { Name = "DatatypeId",   Type = typeof(Guid),          Constraint = ColumnConstraint.NotNull },
                new ColumnInfo { Name = "ItemId",       Type = typeof(string),        Constraint = ColumnConstraint.None },
                new ColumnInfo { Name = "Parameters",   Type = typeof(string),        Constraint = ColumnConstraint.NotNull },
                new ColumnInfo { Name = "Received",     Type = typeof(DateTimeOffset),Constraint = ColumnConstraint.NotNull },
                new ColumnInfo { Name = "Duration",     Type = typeof(TimeSpan),      Constraint = ColumnConstraint.None }
                };

            // Note: schema change from version 1.0.0.0 - adding 'Duration' to track how long to keep a subscription active
            _alertSubscriptions = await _dataStore.CreateTableReferenceAsync("AlertSubscriptions", new VersionInfo(1, 0, 0, 0), alertSubscriptionColumns, CreationDisposition.OpenOrCreate, cancellationToken);

            }

        /// <summary>
        /// Each accessor below returns its table field or throws NullReferenceException carrying
        /// the field's name. The field is null until CreateAnalyticsTablesAsync has assigned it, so
        /// callers get a named error instead of passing a null reference to the data store.
        /// </summary>
        private RegisteredObject AnalysisResults()
            {
            return _analysisResults ?? throw new NullReferenceException("_analysisResults");
            }

        private RegisteredObject AlertResults()
            {
            return _alertResults ?? throw new NullReferenceException("_alertResults");
            }

        private RegisteredObject AnalysisIdsReference()
            {
            return _analysisIdsReference ?? throw new NullReferenceException("_analysisIdsReference");
            }

        private RegisteredObject AlertIdsReference()
            {
            return _alertIdsReference ?? throw new NullReferenceException("_alertIdsReference");
            }

        private RegisteredObject AnalysisRequestingAppIds()
            {
            return _analysisRequestingAppIds ?? throw new NullReferenceException("_analysisRequestingAppIds");
            }

        private RegisteredObject AlertRequestingAppIds()
            {
            return _alertRequestingAppIds ?? throw new NullReferenceException("_alertRequestingAppIds");
            }

        private RegisteredObject Datatypes()
            {
            return _datatypes ?? throw new NullReferenceException("_datatypes");
            }

        private RegisteredObject CustomAlerts()
            {
            return _customAlerts ?? throw new NullReferenceException("_customAlerts");
            }

        private RegisteredObject AlertSubscriptions()
            {
            return _alertSubscriptions ?? throw new NullReferenceException("_alertSubscriptions");
            }

        #endregion

        /// <summary>
        /// Decodes base64 text into bytes; for example, "AQID" yields the three bytes 1, 2, 3.
        /// </summary>
        static byte[]? ParseByteArrayValue(string s)
            {
            if (!Convert.IsDBNull(s))
                {
                // Convert.FromBase64String throws FormatException when the text is not valid
                // base64, so malformed input stops here instead of returning null.
                return Convert.FromBase64String(s);
                }
            else
                {
                return null;
                }
            }

        /// <summary>
        /// Turns stored item text back into an ItemId.
        /// </summary>
        static ItemId ItemIdFromString(string itemId)
            {
            // Null, empty and whitespace-only strings all fall to the else branch. For example, "
            // " gives ItemId.All, while "pump-1" gives new ItemId("pump-1").
            if (!string.IsNullOrWhiteSpace(itemId))
                {
                return new ItemId(itemId);
                }
            else
                {
                return ItemId.All;
                }
            }

        #region Plugin Condition Event Handling

        /// <summary>
        /// Adapts the synchronous event signature to the async handler.
        /// </summary>
        private void OnDataManagerPluginConditionChange(object? sender, EventArgs e)
            {
            // The returned task is not awaited, so the event raiser does not wait for any table
            // rebuild, and any exception stays on that task.
            DataStorePluginConditionChangeHandlerAsync();
            }

        /// <summary>
        /// Keeps one flag across events. An error condition sets _didLoseDataManagerConnection, and
        /// a later running condition rebuilds the tables and then clears it. Trace: error sets the
        /// flag to true; running rebuilds and sets it to false; a second running does nothing.
        /// </summary>
        private async Task DataStorePluginConditionChangeHandlerAsync()
            {
            // Taken from the shared _pluginConditionCancellation source, so cancelling that source
            // stops both the lock wait and the table rebuild.
            CancellationToken cancellationToken = _pluginConditionCancellation.Token;

            // The condition is read before the lock is taken, so the handler acts on the condition
            // as it was when the event arrived.
            var pluginCondition = await ((_dataStore as IFrameworkPluginConditionNotification)?.CurrentConditionAsync());

            // Serializes overlapping condition events, so the flag checks and the rebuild do not
            // interleave. The wait for the lock is bounded at 30 seconds and also honours the
            // cancellation token.
            using (await _asyncSpinLock!.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false))
                {
                // An error condition only records the lost connection. The existing table
                // references are left as they are.
                if (pluginCondition is PluginErrorCondition)
                    {
                    _log?.Info("DataStorePluginConditionChangeHandlerAsync - Plugin is in an error condition");
                    _didLoseDataManagerConnection = true;
                    return;
                    }

                // Conditions that are neither error nor running fall through without changing the
                // flag.
                if (pluginCondition is PluginRunningCondition)
                    {
                    _log?.Info("DataStorePluginConditionChangeHandlerAsync - Plugin is in a running condition, recreating tables...");

                    // A running condition that was not preceded by an error skips the rebuild,
                    // which avoids reopening tables that are already in place.
                    if (_didLoseDataManagerConnection)
                        {
                        // Blocks while holding the lock until every table is reopened. If creation
                        // throws, the next line is skipped and the flag stays true, so the next
                        // running condition tries again.
                        CreateAnalyticsTablesAsync(cancellationToken).Wait(cancellationToken); // <- this may currently be required to 'restart' the datamanager
                        _didLoseDataManagerConnection = false;
                        }
                    }
                }

            }

        #endregion

        /// <summary>   Periodically deletes expired analysis data, analysis results, alert results and alert subscriptions. </summary>
        protected override async Task PeriodicCleanupAsync(CancellationToken ct)
            {
            // Traces entry and exit for the whole cleanup run, because the disposable lives until
            // the method returns.
            using var _ = DebugEx.TraceEntryAndExit();

            // Stops before any deletion starts if cleanup was already cancelled.
            ct.ThrowIfCancellationRequested();
            // This step takes no cutoff argument, unlike the two result deletions below.
            await DeleteExpiredAnalysisAsync(ct).ConfigureAwait(false);

            // The cutoff is computed once so both result tables use the same instant. For example,
            // with a 30-day retention, rows are compared against the moment exactly 30 days before
            // now, in UTC.
            DateTimeOffset expiryDateTime = DateTimeOffset.UtcNow.Subtract(_retentionDuration);
            await DeleteExpiredAnalysisResultsAsync(expiryDateTime, ct).ConfigureAwait(false);

            // Runs after the analysis results are deleted. An exception from either step ends the
            // run, and later steps are skipped.
            await DeleteExpiredAlertResultsAsync(expiryDateTime, ct).ConfigureAwait(false);

            // Subscriptions expire by their own Received plus Duration, not by the retention
            // cutoff.
            await RemoveExpiredAlertSubscriptionAsync(ct).ConfigureAwait(false);
            }
        /// <summary>
        /// Walks the stored alert subscriptions and removes each one whose time has run out. A
        /// failure on one subscription is logged, and the loop moves on to the next.
        /// </summary>
        public async Task RemoveExpiredAlertSubscriptionAsync(CancellationToken ct)
            {
            // Called with null as the client. ConfigureAwait applies to the async sequence, so the
            // await foreach continuations do not return to the captured context.
            var alertSubscriptions = RetrieveAlertSubscriptionRequestsForClientAsync(null, ct).ConfigureAwait(false);

            await foreach (var subscription in alertSubscriptions)
                {
                // The try covers one subscription at a time. Errors raised while fetching the next
                // item come from the enumeration itself and are outside this try.
                try
                    {
                    // For example, Received 10:00 with Duration 2h expires at 12:00 and is removed
                    // on the first run after that. A subscription with an infinite duration is
                    // never removed here.
                    if ((subscription.Duration != Timeout.InfiniteTimeSpan) && 
                        ((subscription.Received + subscription.Duration) < DateTime.Now))
                        {
                        // Removes the subscription for its own client only. It is matched by
                        // client, datatype, item and parameters.
                        await RemoveAlertSubscriptionRequestAsync(subscription.ClientAppId, subscription.DatatypeId, subscription.ItemId, subscription.Parameters, ct).ConfigureAwait(false);
                        }
                    }
                catch (Exception ex)
                    {
                    // The log line records both the datatype and the item, which identifies the
                    // subscription that failed.
                    _log.Error(ex, $"Error cleaning-up expired alert subscriptions where the DatatypeId is {subscription.DatatypeId} and {subscription.ItemId}");
                    }
                }
            }

        #region IInitializationNotificationSupport member

        public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

        /// <summary>
        /// Reports the state held by _notificationSupport, which is also what
        /// UpdateConfigurationProfileStateAsync waits on.
        /// </summary>
        public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
            {
            return await _notificationSupport.GetCurrentInitializationStateAsync();
            }

        #endregion IInitializationNotificationSupport member

        #region IConfigurationProfilePersistence member

        public async Task<bool> UpdateConfigurationProfileStateAsync(ProfileId configurationProfileId, ProfileState profileState, CancellationToken cancellationToken)
            {
            // The linked source is disposed when the method returns. Its token covers both the
            // wait and the update, so one cancellation stops either step.
            using var linkedTokenSource = LinkToken(cancellationToken);

            // Waits for the start signal before touching the profile helper, which is null until
            // CreateAnalyticsTablesAsync creates it.
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token);

            // The null-forgiving operator assumes the helper exists by the time start has been
            // signalled. The bool result comes straight from the helper.
            return await _configurationProfiles!.UpdateConfigurationProfileStateAsync(configurationProfileId, profileState, linkedTokenSource.Token);
            }
        #endregion IConfigurationProfilePersistence member
        }
    }
