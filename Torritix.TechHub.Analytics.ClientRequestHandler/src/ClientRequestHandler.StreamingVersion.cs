/*
 * Gives registered clients async streams of saved alert data, each forwarding to a DataManager
 * stream. Every method first checks that the client is registered. It then gets a linked
 * cancellation source from PublicMethodCommonInitialCode and passes its token to the DataManager
 * call, so enumeration stops when that token is cancelled. Because these are async iterators, none
 * of this runs until the caller first awaits MoveNextAsync, so registration errors surface inside
 * the caller's await foreach, not at the call.
 */
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using ISecureFileStorePlugin = Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager.ISecureFileStorePlugin;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Analytics.Common;
using SdkMetadata = Torritix.TechHub.Sdk.Metadata;
using CommonMetadata = Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Analytics;

/// Server-side client SDK for client registration, unregistration
/// and other operations related to Analytics datatypes
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler, IAppRegistration, IStreamingSupport, IDataStreaming, IInitializationNotificationSupport, ISecureFileStoreClient
{
    /// <summary>
    /// Passes each DataManager tuple through unchanged, row id included, so callers can later look
    /// items up with StreamSavedAlertDataByRowIdAsync.
    /// </summary>
    public async IAsyncEnumerable<(long RowId, IAlertDatatypeItem Item, string GroupName)> StreamSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Validation comes first, so an unregistered client fails before any linked token source
        // is created.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        //Setup cancellation
        using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        // The using-scoped linked source lives until this iterator finishes or the consumer
        // disposes it early, so the token stays valid for the whole inner stream.
        await foreach(var alertData in DataManager.StreamSavedAlertDataForClientAsync(clientAppId, datatypeId, itemId, range, linkedTokenSource.Token).ConfigureAwait(false))
        {
            yield return alertData;
        }
    }

    /// <summary>
    /// Only Success results produce output; NotFound and Failure results are logged and skipped, so
    /// the number of items can be smaller than the number of requested row ids.
    /// </summary>
    public async IAsyncEnumerable<(DatatypeId DatatypeId, IAlertDatatypeItem AlertDatatypeItem)> StreamSavedAlertDataByRowIdAsync(ClientAppId clientAppId, IEnumerable<long> rowIds, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        try
        {
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

            //Setup cancellation
            using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

            await foreach(var (result, alertJson) in DataManager.StreamSavedAlertDataByRowIdAsync(clientAppId, rowIds, linkedTokenSource.Token).ConfigureAwait(false))
            {
                switch (result)
                {
                    case IStreamAlertResult.Success:
                        {
                            // ItemType is converted with AlertTypeHelpers.ToAlertType, and Message
                            // is parsed from its JSON string; if parsing yields null, the ??
                            // default substitutes the default value of the Message type instead of
                            // failing.
                            yield return (alertJson.AlertDatatypeId, new IAlertDatatypeItem(alertJson.Id, alertJson.AlertDatatypeId, alertJson.ClientDeviceId, AlertTypeHelpers.ToAlertType(alertJson.ItemType), alertJson.Component, alertJson.SerialNumber, alertJson.State, alertJson.Message.JSONFromString(nameof(IAlertDatatypeItem.Message), alertJson.Message) ?? default, alertJson.LastOccurredTime, alertJson.CreatedTime, alertJson.ModifiedTime));
                            break;
                        }
                    case IStreamAlertResult.NotFound notFound:
                        {
                            Warning($"Stream alert datatype item for row id: {notFound.RowId} was not found");
                            break;
                        }
                    case IStreamAlertResult.Failure failure:
                        {
                            Warning($"Failed to stream alert datatype item for row id: {failure.RowId}");
                            break;
                        }
                    // Any other IStreamAlertResult subtype is logged by its runtime type and
                    // skipped, and the stream continues with the next result.
                    default:
                        Warning($"Stream alert datatype item returned unknown result: {result.GetType()}");
                        break;
                }
            }
            yield break;
        }
        finally
        {
            // The finally block runs once enumeration has started and then ends for any reason:
            // completion, an exception, cancellation or early disposal by the consumer.
            Info("Stream alert datatype item for client");
        }
    }

    /// <summary>
    /// Same flow as StreamSavedAlertDataForClientAsync, but the DataManager results carry no row
    /// id, only the item and its group name.
    /// </summary>
    public async IAsyncEnumerable<(IAlertDatatypeItem Item, string GroupName)> RetrieveSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        //Setup cancellation
        using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        await foreach(var alertData in DataManager.RetrieveSavedAlertDataForClientAsync(clientAppId, datatypeId, itemId, range, linkedTokenSource.Token).ConfigureAwait(false))
        {
            yield return alertData;
        }
    }
}
