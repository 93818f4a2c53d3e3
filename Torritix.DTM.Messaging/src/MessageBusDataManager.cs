using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

using Newtonsoft.Json;

using IDataReader = Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader;

namespace Torritix.DTM.Messaging;

/// <summary>
/// Provides data management services for the message bus by handling storage, retrieval, and removal of messages and
/// subscriptions.
/// </summary>
/// <remarks>MessageBusDataManager is designed for use in scenarios where messages are published to and consumed
/// from a shared bus, and optionally stored in a secure file store for archiving or playback purposes. All public
/// methods are asynchronous and support cancellation via the provided CancellationToken. This class manages the
/// initialization of internal tables.
/// Dispose the instance when it is no longer needed to release associated resources.</remarks>
public class MessageBusDataManager :
   BaseDataManager,
   IMessageBusDataManager
{
   private static readonly string s_logId = $"{LogMessages.ProductPrefix}MessageBusDM";

   private readonly Task _initializationTask;

   private readonly IDataStoreProvider _dataStoreProvider;
   private readonly ISecureFileStorePlugin _secureFileStorePlugin;

   private bool _disposed = false;

   /// <summary>
   /// Completed by BaseInitializationStateNotification, and awaited by InternalInitializeAsync
   /// before the data store is read.
   /// </summary>
   private TaskCompletionSource<bool> _baseInitialization = new();
   private IDataStore? _nativeDataStore;
   private IDataTable? _messagesTable;
   private IDataTable? _subscriptionsTable;
   private IDataTable? _subscriptionMessagesAssociationTable;

   /// <summary>
   /// The duration to retain persisted degraded message bus subscriptions and messages.
   /// </summary>
   private TimeSpan _dataRetentionDuration = TimeSpan.FromDays(30);

   /// <summary>
   /// Initializes a new instance of the MessageBusDataManager class using the specified data store and secure file
   /// store plugins.
   /// </summary>
   /// <param name="dataStoreProvider">The provider responsible for supplying data store instances used to persist message data.</param>
   /// <param name="secureFileStorePlugin">The plugin used to securely store and manage message-related files. Cannot be null.</param>
   public MessageBusDataManager(IDataStoreProvider dataStoreProvider, ISecureFileStorePlugin secureFileStorePlugin) :
      base(s_logId)
   {
      _dataStoreProvider = dataStoreProvider;
      _secureFileStorePlugin = secureFileStorePlugin;
      InitializationStateNotification += new(BaseInitializationStateNotification);
      // Started here so the tables are being prepared while the instance is built. The task blocks
      // on _baseInitialization until the base reports Initialized. That is why the handler is
      // attached on the previous line, before this task can begin waiting.
      _initializationTask = InternalInitializeAsync(_tokenSource.Token);
   }

   /// <summary>
   /// Associates the specified message with one or more subscriptions and optionally stores it in the secure file
   /// store.
   /// </summary>
   /// <remarks>If the message does not already have an associated secure file, its data is serialized and
   /// stored in the secure file store. Each subscription in the enumerable is linked to the specified
   /// message. The operation is processed sequentially for each subscription.</remarks>
   /// <param name="subscriptions">The collection of subscriptions to which the message will be added. Cannot be null.</param>
   /// <param name="messageContext">The message context containing the message data and metadata to be associated with the subscriptions.
   /// Cannot be null.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous operation of adding the message to the specified subscriptions.</returns>
   public async Task AddMessageAsync(IEnumerable<MessageSubscription> subscriptions, MessageContext messageContext, CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      // Every public operation waits here first, because the table fields stay null until
      // InitializeTablesAsync has run.
      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      // A message that already has a secure file id is linked as it stands, without writing its
      // body again.
      if (messageContext.SecureFileId == null)
      {
         string tempFilename = Path.GetTempFileName();
         try
         {
            // With TypeNameHandling.All, the JSON records each object's .NET type, so the data can
            // be rebuilt as the same types when it is read back.
            JsonSerializerSettings settings = new()
            {
               TypeNameHandling = TypeNameHandling.All,
               Formatting = Formatting.Indented
            };

            System.IO.File.WriteAllText(tempFilename, JsonConvert.SerializeObject(messageContext.Data, settings));

            // The secure file id is built from the message id, so one message maps to exactly one
            // stored file.
            SecureFileId secureId = new(messageContext.Id.ToString());

            // The stored file gets its own 30-day lifetime in the file store. This is separate
            // from _dataRetentionDuration, which governs the database rows.
            await _secureFileStorePlugin.StoreFileAsync(secureId, tempFilename, TimeSpan.FromDays(30), cancellationToken).ConfigureAwait(false);
            messageContext.SecureFileId = secureId.ToString();
         }
         finally
         {
            // The temporary copy is deleted whether or not storing succeeded, so no plain-text
            // body is left in the temp folder.
            System.IO.File.Delete(tempFilename);
         }
      }

      //First create the message record
      await _messagesTable!.CreateRecordAsync(
      [
         await CreateParameterAsync("MessageId", messageContext.Id, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("Timestamp", messageContext.Timestamp, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("SecureFileId", messageContext.SecureFileId, cancellationToken).ConfigureAwait(false)
      ],
      cancellationToken).ConfigureAwait(false);

      // The unique index on (SubscriptionId, MessageId) keeps the first row, so repeating a
      // subscription in the list does not add a second link.
      foreach (MessageSubscription subscription in subscriptions)
      {
         cancellationToken.ThrowIfCancellationRequested();

         //Now create the record associating this message with the subscription.
         await _subscriptionMessagesAssociationTable!.CreateRecordAsync(
         [
            await CreateParameterAsync("Id", Guid.NewGuid(), cancellationToken).ConfigureAwait(false),
            await CreateParameterAsync("SubscriptionId", subscription.Id, cancellationToken).ConfigureAwait(false),
            await CreateParameterAsync("MessageId", messageContext.Id, cancellationToken).ConfigureAwait(false)
         ],
         cancellationToken).ConfigureAwait(false);
      }
   }

   /// <summary>
   /// Adds the specified message subscription to the underlying data store asynchronously.
   /// </summary>
   /// <remarks>If a subscription with the same identifier already exists, nothing is changed. If no matching
   /// subscription exists, a new entry is created with the specified details.</remarks>
   /// <param name="subscription">The message subscription to add. Cannot be null. The subscription's identifier, message type, client
   /// application ID, filter expression, request ID, and user state must be valid and non-null.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous add operation.</returns>
   public async Task AddSubscriptionAsync(MessageSubscription subscription, CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      IDbConnection nativeConnection = await _nativeDataStore!.GetDbConnectionAsync(cancellationToken).ConfigureAwait(false);
      using (DbConnection connection = (DbConnection)nativeConnection)
      {
         // The existence check and the insert below are separate statements, so an existing
         // subscription is left unchanged rather than overwritten.
         string sql = @"
    SELECT 1
    FROM BusSubscriptions
    WHERE SubscriptionId = @SubscriptionId
    LIMIT 1
";

         using DbCommand checkCommand = connection.CreateCommand();
         checkCommand.CommandText = sql;

         DbParameter subscriptionIdParameter = checkCommand.CreateParameter();
         subscriptionIdParameter.ParameterName = "@SubscriptionId";
         subscriptionIdParameter.DbType = DbType.String;
         subscriptionIdParameter.Value = subscription.Id;

         checkCommand.Parameters.Add(subscriptionIdParameter);

         using DbDataReader reader = await checkCommand.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

         // One row is enough to prove the id exists, because the query has LIMIT 1.
         if (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
         {
            //Subscription already exists, nothing to do
            return;
         }
      }

      await _subscriptionsTable!.CreateRecordAsync(
      [
         await CreateParameterAsync("SubscriptionId", subscription.Id, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("ClientAppId", subscription.ClientAppId, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("MessageType", subscription.MessageType.FullName, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("FilterExpressionJson", subscription.FilterExpressionJson, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("RequestId", subscription.RequestId, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("UserState", subscription.UserState, cancellationToken).ConfigureAwait(false),
         await CreateParameterAsync("LastActivityAt", DateTime.Now, cancellationToken).ConfigureAwait(false)
      ],
      cancellationToken).ConfigureAwait(false);
   }

   /// <summary>
   /// Asynchronously enumerates all message contexts associated with the specified message subscription.
   /// </summary>
   /// <remarks>The returned contexts carry the message identifier, timestamp and secure file identifier; their data
   /// is not loaded. Enumeration can be cancelled using the provided cancellation token.</remarks>
   /// <param name="subscription">The message subscription for which to retrieve associated message contexts.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous enumeration operation.</param>
   /// <returns>An asynchronous enumerable sequence of MessageContext objects associated with the specified subscription.</returns>
   public async IAsyncEnumerable<MessageContext> GetSubscriptionMessagesAsync(MessageSubscription subscription, [EnumeratorCancellation] CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      string sql = @"
    SELECT m.MessageId, m.Timestamp, m.SecureFileId
    FROM BusMessages m
    JOIN BusSubscriptions_BusMessages sm ON m.MessageId = sm.MessageId
    WHERE sm.SubscriptionId = @SubscriptionId
";

      IDbConnection nativeConnection = await _nativeDataStore!.GetDbConnectionAsync(cancellationToken).ConfigureAwait(false);
      using DbConnection connection = (DbConnection)nativeConnection;

      using DbCommand command = connection.CreateCommand();
      command.CommandText = sql;

      DbParameter subscriptionIdParameter = command.CreateParameter();
      subscriptionIdParameter.ParameterName = "@SubscriptionId";
      subscriptionIdParameter.DbType = DbType.String;
      subscriptionIdParameter.Value = subscription.Id;
      command.Parameters.Add(subscriptionIdParameter);

      using DbDataReader reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);

      while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
      {
         // Data is passed as null. Callers load the body through SecureFileId when they need it.
         yield return new MessageContext(
            Guid.Parse(reader.GetFieldValue<string>("MessageId")),
            null,
            DateTimeOffset.Parse(reader.GetFieldValue<string>("Timestamp")),
            reader.GetFieldValue<string>("SecureFileId")
         );
      }
   }

   /// <summary>
   /// Retrieves a list of subscriptions corresponding to the specified message types.
   /// </summary>
   /// <remarks>Subscriptions are returned in the order they are found in the data store. If multiple message
   /// types match the same subscription, the subscription may appear more than once in the result.</remarks>
   /// <param name="messageTypes">The collection of message types for which to retrieve matching subscriptions. Each type is used to filter the
   /// subscriptions based on their associated message type.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous operation. The task result contains a read-only list of
   /// MessageSubscription objects that match the specified message types.</returns>
   public async Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByTypesAsync(
      IEnumerable<Type> messageTypes,
      CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      List<MessageSubscription> resultList = [];

      // Each type is queried on its own. A subscription matching two of the given types is added
      // twice.
      foreach (Type currentMessageType in messageTypes)
      {
         using IDataReader reader = await _subscriptionsTable!.ReadRecordStreamAsync(
         [
            (
                await CreateParameterAsync("MessageType", currentMessageType.FullName, DbType.String, cancellationToken).ConfigureAwait(false),
                "="
            )],
            null,
            cancellationToken).ConfigureAwait(false);

         // A missing or empty reader for one type skips only that type. The types after it are
         // still read.
         if (reader is null || !reader.HasRows)
         {
            continue;
         }

         while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
         {
            resultList.Add(GetSubscription(reader));
         }
      }

      return resultList;
   }

   /// <summary>
   /// Retrieves all message subscriptions associated with the specified client application identifier.
   /// </summary>
   /// <param name="clientAppId">The unique identifier of the client application whose message subscriptions are to be retrieved.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous operation. The task result contains a read-only list of
   /// MessageSubscription objects associated with the specified client application. The list is empty if no subscriptions
   /// are found.</returns>
   public async Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsByClientAppIdAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      List<MessageSubscription> resultList = [];

      using IDataReader reader = await _subscriptionsTable!.ReadRecordStreamAsync(
      [
         (
            await CreateParameterAsync("ClientAppId", clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false),
            "="
         )],
         null,
         cancellationToken).ConfigureAwait(false);

      // No matching rows gives an empty list, never null.
      if (reader is null || !reader.HasRows)
      {
         return resultList;
      }

      while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
      {
         resultList.Add(GetSubscription(reader));
      }

      return resultList;
   }

   /// <summary>
   /// Asynchronously removes subscriptions and their associated messages identified by the specified collection of
   /// subscription IDs.
   /// </summary>
   /// <remarks>This method deletes both the subscription records and any messages related to the specified
   /// subscription IDs. If any messages have no remaining associated subscriptions after the removal, those messages are
   /// also deleted.</remarks>
   /// <param name="ids">The collection of subscription IDs representing the subscriptions to remove. Cannot be null or empty.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous remove operation.</returns>
   public async Task RemoveSubscriptionsByIdAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      await InitializationAsync(cancellationToken).ConfigureAwait(false);

      // Parameter names are positional. For example, three ids give "@id0, @id1, @id2", which are
      // spliced into every IN list below. This keeps the values themselves parameterised. An empty
      // ids sequence would produce "IN ()".
      string[] subscriptionIdParameterNames = ids.Select((_, index) => $"@id{index}").ToArray();
      List<DbParameter> subscriptionIdsParameters = [];

      IDbConnection nativeConnection = await _nativeDataStore!.GetDbConnectionAsync(cancellationToken).ConfigureAwait(false);
      using DbConnection connection = (DbConnection)nativeConnection;

      // Subscriptions are deleted first. The association rows are deleted last, because the
      // message queries below read them.
      string sql = "DELETE FROM BusSubscriptions WHERE SubscriptionId IN (" + string.Join(", ", subscriptionIdParameterNames) + ")";

      using DbCommand subscriptionsCommand = connection.CreateCommand();

      subscriptionsCommand.CommandText = sql;

      // This enumerates ids once per element through Count and ElementAt. The index i must match
      // the name built at the same position in subscriptionIdParameterNames.
      for (int i = 0; i < ids.Count(); i++)
      {
         DbParameter param = subscriptionsCommand.CreateParameter();
         param.ParameterName = subscriptionIdParameterNames[i];
         param.DbType = DbType.String;
         param.Value = ids.ElementAt(i);

         subscriptionIdsParameters.Add(param);
      }

      subscriptionsCommand.Parameters.AddRange(subscriptionIdsParameters.ToArray());

      // If none of the ids matched a subscription, nothing else runs. Association rows for those
      // ids are then left in place.
      if (await subscriptionsCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false) == 0)
      {
         return;
      }

      // This selects messages that appear exactly once among the associations of the given ids
      // and are linked to no other subscription. These are the candidates whose file and row are removed.
      sql = @"
SELECT m.MessageId, m.SecureFileId
FROM BusMessages m
JOIN (
    SELECT bm.MessageId
    FROM BusSubscriptions_BusMessages bm
    WHERE bm.SubscriptionId IN (" + string.Join(", ", subscriptionIdParameterNames) + @")
      AND NOT EXISTS (
          SELECT 1
          FROM BusSubscriptions_BusMessages other
          WHERE other.MessageId = bm.MessageId
            AND other.SubscriptionId NOT IN (" + string.Join(", ", subscriptionIdParameterNames) + @")
      )
    GROUP BY bm.MessageId
    HAVING COUNT(*) = 1
) single_refs
ON m.MessageId = single_refs.MessageId;
";

      List<Guid> orphanMessages = [];

      using DbCommand removeUnusedMessagesCommand = connection.CreateCommand();
      removeUnusedMessagesCommand.CommandText = sql;
      // The same parameter objects are added to each command, so their names must match the
      // placeholders in every statement.
      removeUnusedMessagesCommand.Parameters.AddRange(subscriptionIdsParameters.ToArray());

      using (DbDataReader reader = await removeUnusedMessagesCommand.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false))
      {
         while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
         {
            SecureFileId secureFileId = new(reader.GetFieldValue<string>("SecureFileId"));
            try
            {
               //Remove the file if it exists
               if (await _secureFileStorePlugin.FileExistsAsync(secureFileId, cancellationToken).ConfigureAwait(false))
               {
                  await _secureFileStorePlugin.RemoveFileAsync(secureFileId, cancellationToken).ConfigureAwait(false);
               }
            }
            catch
            {
               _log.Warning($"Failed to remove file {secureFileId}. This message will be orphaned. MessageId: {reader.GetFieldValue<string>("MessageId")}");

               //Place it into the deferred list to remove after the loop finishes
               orphanMessages.Add(Guid.Parse(reader.GetFieldValue<string>("MessageId")));
            }
         }
      }

      // For example, two failed removals give "@mId0, @mId1" for the NOT IN list.
      string[] messageIdParameterNames = orphanMessages.Select((_, index) => $"@mId{index}").ToArray();

      //We now need to remove the old messages that are orphaned as wel.
      sql = @"
DELETE FROM BusMessages
WHERE MessageId IN (
    SELECT bm.MessageId
    FROM BusSubscriptions_BusMessages bm
    WHERE bm.SubscriptionId IN (" + string.Join(", ", subscriptionIdParameterNames) + @")
      AND NOT EXISTS (
          SELECT 1
          FROM BusSubscriptions_BusMessages other
          WHERE other.MessageId = bm.MessageId
            AND other.SubscriptionId NOT IN (" + string.Join(", ", subscriptionIdParameterNames) + @")
      )
    GROUP BY bm.MessageId
    HAVING COUNT(*) = 1
)
";

      // The NOT IN clause is added only when something failed, because an empty IN list is not
      // valid SQL.
      if (messageIdParameterNames.Any())
      {
         sql += "AND MessageId NOT IN (" + string.Join(", ", messageIdParameterNames) + ");";
      }

      using DbCommand removeBusMessagesCommand = connection.CreateCommand();
      removeBusMessagesCommand.CommandText = sql;
      removeBusMessagesCommand.Parameters.AddRange(subscriptionIdsParameters.ToArray());

      for (int i = 0; i < messageIdParameterNames.Count(); i++)
      {
         DbParameter param = removeBusMessagesCommand.CreateParameter();
         param.ParameterName = messageIdParameterNames[i];
         param.DbType = DbType.String;
         param.Value = orphanMessages.ElementAt(i);

         removeBusMessagesCommand.Parameters.Add(param);
      }

      // This must run before the association rows are deleted, because its subquery finds the
      // messages through those same rows.
      await removeBusMessagesCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

      //After that, we now need to remove the entries from the association table.
      sql = "DELETE FROM BusSubscriptions_BusMessages WHERE SubscriptionId IN (" + string.Join(", ", subscriptionIdParameterNames) + ")";

      using DbCommand removeAssociationCommand = connection.CreateCommand();
      removeAssociationCommand.CommandText = sql;
      removeAssociationCommand.Parameters.AddRange(subscriptionIdsParameters.ToArray());

      await removeAssociationCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
   }

   /// <summary>
   /// Initializes the underlying workspace data store and prepares it for use.
   /// </summary>
   /// <remarks>The other data store methods await this method before accessing the data store. If the
   /// initialization task has already completed, the method returns immediately. Otherwise, it waits for the
   /// initialization to finish or for the operation to be cancelled.</remarks>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the initialization operation.</param>
   /// <returns>A task that represents the asynchronous initialization operation.</returns>
   public async Task InitializationAsync(CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      if (!_initializationTask.IsCompleted)
      {
         // This completion source exists only so the caller's token can end the wait. Cancelling
         // it abandons this wait but leaves the shared _initializationTask running for other
         // callers.
         TaskCompletionSource<object> tcs = new();
         using CancellationTokenRegistration registration = cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken), useSynchronizationContext: false);

         // When the cancellation source wins, the wait stops with OperationCanceledException.
         // Otherwise initialization has finished, and the next await either returns or rethrows
         // its failure.
         if (await Task.WhenAny(_initializationTask, tcs.Task).ConfigureAwait(false) == tcs.Task)
         {
            cancellationToken.ThrowIfCancellationRequested();
         }
      }

      // Awaiting again surfaces any exception from initialization to every caller. Once the task
      // has completed, this returns at once.
      await _initializationTask.ConfigureAwait(false);
   }

   /// <summary>
   /// Removes the association between a messages and subscription.
   /// </summary>
   /// <remarks>This method removes the link between a message and a subscription. If no other subscription
   /// references the message, the message and its stored file are removed as well.</remarks>
   /// <param name="subscriptionId">The unique identifier of the subscription from which the message should be removed. Cannot be null or empty.</param>
   /// <param name="messageContext">The message whose association with the subscription is to be removed.</param>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous operation.</returns>
   public async Task RemoveMessageFromSubscriptionAsync(Guid subscriptionId, MessageContext messageContext, CancellationToken cancellationToken = default)
   {
      using CancellationTokenSource cts = LinkToken(cancellationToken);

      // Unlike the other public methods, this one does not await InitializationAsync. It relies on
      // _nativeDataStore already being set.
      cancellationToken = cts.Token;
      cancellationToken.ThrowIfCancellationRequested();

      //First remove the entry from the association table
      string sql = @"
    DELETE FROM
        BusSubscriptions_BusMessages
    WHERE
            SubscriptionId = @SubscriptionId
        AND MessageId      = @MessageId
";

      IDbConnection nativeConnection = await _nativeDataStore!.GetDbConnectionAsync(cancellationToken).ConfigureAwait(false);
      using DbConnection connection = (DbConnection)nativeConnection;

      using DbCommand deleteAssocCommand = connection.CreateCommand();
      deleteAssocCommand.CommandText = sql;

      DbParameter subscriptionIdParameter = CreateParameter(deleteAssocCommand, "@SubscriptionId", subscriptionId, DbType.String);
      // The same messageIdParameter is added to three commands below, so its name and value stay
      // in step across the check and the delete.
      DbParameter messageIdParameter = CreateParameter(deleteAssocCommand, "@MessageId", messageContext.Id, DbType.String);

      deleteAssocCommand.Parameters.Add(subscriptionIdParameter);
      deleteAssocCommand.Parameters.Add(messageIdParameter);

      // The link is removed first, so the check below counts only other subscriptions that still
      // reference the message.
      await deleteAssocCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

      //Next - remove the message from the messages table if this was the last entry with this message.
      sql = @"
SELECT 1
FROM BusSubscriptions_BusMessages
WHERE MessageId = @MessageId
LIMIT 1";

      using DbCommand checkLastMessageCommand = connection.CreateCommand();
      checkLastMessageCommand.CommandText = sql;
      checkLastMessageCommand.Parameters.Add(messageIdParameter);

      bool entryFound;
      using (DbDataReader reader = await checkLastMessageCommand.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false))
      {
         entryFound = await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
      }

      // Another subscription still references the message, so its file and row must stay.
      if (entryFound)
      {
         //Entry was found. This is not the last message subscription, so nothing to do.
         return;
      }

      //If this message is stored in the file store, remove it from there. Then delete the message record
      SecureFileId secureFileId = new(messageContext.SecureFileId!);

      // The existence check means a file already removed, for example by its 30-day lifetime, does
      // not stop the row delete.
      if (await _secureFileStorePlugin.FileExistsAsync(secureFileId, cancellationToken).ConfigureAwait(false))
      {
         //Remove the file if it exists
         await _secureFileStorePlugin.RemoveFileAsync(secureFileId, cancellationToken).ConfigureAwait(false);
      }

      //Delete the message
      sql = "DELETE FROM BusMessages WHERE MessageId = @MessageId";

      using DbCommand removeCommand = connection.CreateCommand();
      removeCommand.CommandText = sql;
      removeCommand.Parameters.Add(messageIdParameter);

      await removeCommand.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
   }

   /// <summary>
   /// Called when initialization and setup of the plugin is complete.
   /// </summary>
   /// <param name="ct">The cancellation token for the plugin.</param>
   /// <returns>The task to await.</returns>
   protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
   {
      // The base calls this once initialization is complete. It waits for the tables before
      // returning.
      ct.ThrowIfCancellationRequested();
      await InitializationAsync(ct).ConfigureAwait(false);
   }

   /// <inheritdoc/>
   protected override async Task PeriodicCleanupAsync(CancellationToken ct)
   {
      ct.ThrowIfCancellationRequested();
      await InitializationAsync(ct).ConfigureAwait(false);

      // The cutoff is in UTC. With the 30-day retention and a run at 2:00 on day 31, subscriptions
      // whose last activity was before 2:00 on day 1 are removed.
      DateTime cutoff = DateTime.UtcNow.Subtract(_dataRetentionDuration);

      using (IDataReader? reader = await _subscriptionsTable!.ReadRecordStreamAsync(
      [
         (_nativeDataStore!.CreateParameter("LastActivityAt", cutoff, DbType.DateTime), "<")
      ],
      string.Empty,
      ct).ConfigureAwait(false))
      {
         // Each expired subscription is removed through RemoveSubscriptionsByIdAsync, so its
         // messages and files follow the same rules as an explicit removal.
         while (await reader.ReadAsync(ct).ConfigureAwait(false))
         {
            await RemoveSubscriptionsByIdAsync([reader.GetFieldValue<Guid>("SubscriptionId")], ct).ConfigureAwait(false);
         }
      }

      //Now remove any dereferenced messages and the file associated with it.
      IDbConnection nativeConnection = await _nativeDataStore!.GetDbConnectionAsync(ct).ConfigureAwait(false);
      using DbConnection connection = (DbConnection)nativeConnection;

      // After the expired subscriptions are gone, this finds every message with no association row
      // left. That includes messages whose file removal failed earlier.
      string sql = @"
SELECT m.MessageId, m.SecureFileId
FROM BusMessages m
WHERE NOT EXISTS (
    SELECT 1
    FROM BusSubscriptions_BusMessages bm
    WHERE bm.MessageId = m.MessageId
);";

      using DbCommand command = connection.CreateCommand();
      command.CommandText = sql;

      using DbDataReader messageReader = await command.ExecuteReaderAsync(ct).ConfigureAwait(false);

      while (await messageReader.ReadAsync(ct).ConfigureAwait(false))
      {
         ct.ThrowIfCancellationRequested();

         SecureFileId secureFileId = new(messageReader.GetFieldValue<string>("SecureFileId"));
         Guid messageId = Guid.Parse(messageReader.GetFieldValue<string>("MessageId"));

         // The file and row removals share one try. A failure on either leaves the row in place,
         // so it is found again on the next run.
         try
         {
            //Remove the file if it exists
            if (await _secureFileStorePlugin.FileExistsAsync(secureFileId, ct).ConfigureAwait(false))
            {
               await _secureFileStorePlugin.RemoveFileAsync(secureFileId, ct).ConfigureAwait(false);
            }

            using DbCommand deleteCommand = connection.CreateCommand();
            deleteCommand.CommandText = "DELETE FROM BusMessages WHERE MessageId = @MessageId";

            DbParameter messageIdParameter = deleteCommand.CreateParameter();
            messageIdParameter.ParameterName = "@MessageId";
            // The message id is sent as a string (DbType.String), which matches how the other
            // commands bind MessageId.
            messageIdParameter.Value = messageId;
            messageIdParameter.DbType = DbType.String;
            deleteCommand.Parameters.Add(messageIdParameter);

            await deleteCommand.ExecuteNonQueryAsync(ct).ConfigureAwait(false);
         }
         catch
         {
            _log.Warning($"Failed to remove file {secureFileId}. This message will be orphaned. MessageId: {messageReader.GetFieldValue<string>("MessageId")}");
         }
      }
   }

   /// <summary>
   /// Releases the resources used by the message bus data manager.
   /// </summary>
   /// <remarks>Call this method when the data manager is no longer needed to release unmanaged resources and
   /// unsubscribe from notifications. After disposal, the instance cannot be used.</remarks>
   /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
   protected override void Dispose(bool disposing)
   {
      // Dispose can be called more than once. Only the first call releases anything.
      if (_disposed)
      {
         return;
      }

      base.Dispose(disposing);

      if (disposing)
      {
         // Detaching the handler stops a later base notification from reaching this instance once
         // it has been disposed.
         InitializationStateNotification -= new(BaseInitializationStateNotification);
      }

      _disposed = true;
   }

   /// <summary>
   /// Performs internal initialization of the data manager asynchronously, setting up the underlying data store and
   /// ensuring required tables exist.
   /// </summary>
   /// <remarks>This method must complete successfully before the data manager is ready for use. If
   /// initialization fails, subsequent operations on the data manager may throw exceptions.</remarks>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the initialization operation.</param>
   /// <returns>A task that represents the asynchronous initialization operation.</returns>
   private async Task InternalInitializeAsync(CancellationToken cancellationToken = default)
   {
      cancellationToken.ThrowIfCancellationRequested();

      // This waits for BaseInitializationStateNotification to report Initialized, so the data
      // store provider is used only after the base has finished.
      await _baseInitialization.Task.ConfigureAwait(false);

      _nativeDataStore = _dataStoreProvider.DataStore;

      _log.Info(string.Format(LogMessages.InitializationStartedFormat, nameof(MessageBusDataManager)));

      try
      {
         await InitializeTablesAsync(cancellationToken).ConfigureAwait(false);

         _log.Info(string.Format(LogMessages.InitializationCompleteFormat, nameof(MessageBusDataManager)));
         // The cleanup runs once, in the background, after the tables exist. It is not awaited, so
         // its failures do not fail initialization.
         _ = Task.Run(async () => await PeriodicCleanupAsync(cancellationToken));
      }
      catch
      {
         _log.Info(string.Format(LogMessages.InitializationFailedFormat, nameof(MessageBusDataManager)));
         throw;
      }
   }

   /// <summary>
   /// Handles notifications when the initialization state of the base data manager changes.
   /// </summary>
   /// <param name="sender">The source of the notification.</param>
   /// <param name="e">An object that provides data about the initialization state change.</param>
   private void BaseInitializationStateNotification(object? sender, InitializationStateEventArgs e)
   {
      if (InitializationState.Initialized == e.CurrentState)
      {
         // This completes the wait in InternalInitializeAsync. Only the Initialized state releases
         // it.
         _baseInitialization.SetResult(true);
      }
   }

   /// <summary>
   /// Initializes the required database tables for message bus subscriptions and messages.
   /// </summary>
   /// <remarks>This method creates or updates the necessary tables and indexes for managing message
   /// subscriptions and their associations. Call this method before performing any operations that depend on the presence
   /// of these tables.</remarks>
   /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
   /// <returns>A task that represents the asynchronous initialization operation.</returns>
   private async Task InitializeTablesAsync(CancellationToken cancellationToken = default)
   {
      cancellationToken.ThrowIfCancellationRequested();

      // Existing tables are opened as they are. The schema is created only when it is missing.
      CreationDisposition disposition = CreationDisposition.OpenIfExists | CreationDisposition.InitializeIfRequired;

      _log.Trace("Initializing database schema for MessageBus");

      //BusMessages table stores messages published on the bus
      _messagesTable = await _nativeDataStore!
         .CreateTableAsync(
            "BusMessages",
            versionInfo: new(1, 0, 0, 1),
            [
               new("MessageId", typeof(Guid), ColumnConstraint.PrimaryKey),
               new("Timestamp", typeof(DateTime), ColumnConstraint.IsRequired),
               new("SecureFileId", typeof(string), ColumnConstraint.IsRequired)
            ],
            disposition,
            cancellationToken).ConfigureAwait(false);

      //BusSubscriptions table stores system subscriptions which describe who and when to push messages
      _subscriptionsTable = await _nativeDataStore!.CreateTableAsync(
            "BusSubscriptions",
            versionInfo: new(1, 0, 0, 1),
            [
               new("SubscriptionId", typeof(Guid), ColumnConstraint.PrimaryKey),
               new("ClientAppId", typeof(Guid), ColumnConstraint.IsRequired),
               new("MessageType", typeof(string), ColumnConstraint.IsRequired),
               new("FilterExpressionJson", typeof(string), ColumnConstraint.None),
               new("RequestId", typeof(string), ColumnConstraint.None),
               new("UserState", typeof(string), ColumnConstraint.None),
               new("LastActivityAt", typeof(DateTime), ColumnConstraint.IsRequired)
            ],
            disposition,
            cancellationToken).ConfigureAwait(false);

      //BusSubscriptions_BusMessages provides a many-to-many relationship to equate message with subscriptions.
      _subscriptionMessagesAssociationTable = await _nativeDataStore!.CreateTableAsync(
            "BusSubscriptions_BusMessages",
            versionInfo: new(1, 0, 0, 1),
            [
               new("Id", typeof(Guid), ColumnConstraint.PrimaryKey),
               new("SubscriptionId", typeof(Guid), ColumnConstraint.IsRequired),
               new("MessageId", typeof(Guid), ColumnConstraint.IsRequired)
            ],
            disposition,
            cancellationToken).ConfigureAwait(false);

      // This unique pair index stops a message from being linked twice to the same subscription.
      // UniqueKeepFirst keeps the earlier row.
      await _subscriptionMessagesAssociationTable!.AddIndexAsync(
             [
                await CreateParameterAsync("SubscriptionId", null! , DbType.AnsiString, cancellationToken).ConfigureAwait(false),
                await CreateParameterAsync("MessageId", null!, DbType.AnsiString, cancellationToken).ConfigureAwait(false)
             ],
             UniqueIndexBehavior.UniqueKeepFirst,
             cancellationToken).ConfigureAwait(false);

      // These single-column indexes serve lookups by subscription (list and delete) and by message
      // (the last-reference check).
      await _subscriptionMessagesAssociationTable!.AddIndexAsync(
             [
                await CreateParameterAsync("SubscriptionId", null!, DbType.AnsiString, cancellationToken).ConfigureAwait(false)
             ],
             UniqueIndexBehavior.KeepDuplicates,
             cancellationToken).ConfigureAwait(false);

      await _subscriptionMessagesAssociationTable!.AddIndexAsync(
             [
                await CreateParameterAsync("MessageId", null!, DbType.AnsiString, cancellationToken).ConfigureAwait(false)
             ],
             UniqueIndexBehavior.KeepDuplicates,
             cancellationToken).ConfigureAwait(false);

      _log.Trace("Database schema for MessageBus initialized");
   }

   /// <summary>
   /// Creates a new instance of a MessageSubscription by reading subscription data from the specified data reader.
   /// </summary>
   /// <remarks>The reader must contain the fields 'ClientAppId', 'FilterExpressionJson', 'RequestId',
   /// 'UserState', and 'MessageType'. This method does not advance the reader or release its resources.</remarks>
   /// <param name="reader">The data reader positioned at the record containing subscription information. Must include fields for
   /// ClientAppId, FilterExpressionJson, RequestId, and MessageType.</param>
   /// <returns>A MessageSubscription object populated with data from the reader's current record.</returns>
   private MessageSubscription GetSubscription(IDataReader reader)
   {
      // The second argument is passed as null!, so subscriptions read here carry only the fields
      // listed.
      return new MessageSubscription
      (
         new(reader.GetFieldValue<string>("ClientAppId")),
         null!,
         reader.GetFieldValue<string>("FilterExpressionJson"),
         reader.GetFieldValue<string>("RequestId"),
         reader.GetFieldValue<string>("UserState"),
         reader.GetFieldValue<string>("MessageType")
      );
   }

   /// <summary>
   /// Creates and configures a new database parameter for a parameterized command.
   /// </summary>
   /// <param name="command">The command object to which the new parameter will be added. This command is used as the parameter factory.</param>
   /// <param name="name">The name of the parameter. Must match the name used in the SQL command text.</param>
   /// <param name="value">The value to assign to the parameter. This value is passed to the database when the command is executed.</param>
   /// <param name="dbType">The data type of the parameter, specifying how the value should be interpreted by the database.</param>
   /// <returns>A configured DbParameter instance with the specified name, type, and value.</returns>
   private DbParameter CreateParameter(DbCommand command, string name, object value, DbType dbType)
   {
      // The parameter is built from the command but not added to it. The caller adds it, which
      // lets RemoveMessageFromSubscriptionAsync reuse one parameter across several commands.
      DbParameter result = command.CreateParameter();
      result.ParameterName = name;
      result.DbType = dbType;
      result.Value = value;

      return result;
   }
}
