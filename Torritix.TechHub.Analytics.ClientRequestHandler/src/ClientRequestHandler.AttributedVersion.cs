/*
 * Serves analytics data to registered clients as asynchronous streams. Each read starts only after
 * the notification support has started and the client has been validated. Analysis items are
 * gathered first for the client itself and then for each applicable configuration profile. One set
 * of unique ids is shared across all of these reads, so each item is yielded once. Custom alert
 * requests are read in full into a list under a linked cancellation token, so any failure is
 * wrapped before the first element reaches the caller.
 */
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using System.Runtime.Versioning;
using DCF.Common;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Analytics;

/// <summary>
/// Client Request Handler for Analytics.
/// It provides a client side proxy to perform client management operations
/// for all analytics data types.
/// </summary>
[DtpPlugin(
    "{e42712de-b325-4513-961f-46d454d00e43}",
    "Analytics Client Request Handler Plugin",
    "Server-side client SDK for client registration, unregistration and other operations related to Analytics datatypes")]
[DtpPublisher]
[PluginRequires(
    Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}",
    Version = "3.5.13.8973",
    AllowDynamicResolving = false)]
[PluginRequires(
    Id = "{c7be32e6-670a-4e0d-8752-c895859bbe0b}",
    Version = "3.5.13.8973",
    AllowDynamicResolving = false)]
[PluginRequires(
    Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}",
    Version = "3.5.13.8973",
    AllowDynamicResolving = true)]
[PublishedInterface(typeof(IClientRequestHandler))]
[DependencyKnownTypes(typeof(IAnalysisManager), typeof(IAlertManager), typeof(IDataManager), typeof(ISecureFileStorePlugin))]
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler
{
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveAnalysisItemsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // Holds the unique id of every item already yielded, across the client's own items and
        // every profile's items. For example, if the client and a profile both hold an item with
        // id 7, only the client's copy is returned.
        HashSet<int> returnedItems = new HashSet<int>();
        await foreach (IAnalysisDatatypeItem item in RetrieveItems(clientAppId))
        {
            int uniqueId = GetAnalysisItemUniqueId(item);
            if (returnedItems.Contains(uniqueId))
                continue;
            yield return item;
            returnedItems.Add(uniqueId);
        }

        // Profiles are loaded only after the client's own items are exhausted, and only those that
        // IsProfileApplicable accepts for this client are read.
        IEnumerable<IConfigurationProfile> profiles = (await _configurationProfiles.LoadConfigurationProfilesAsync(ct))
            .Where(profile => IsProfileApplicable(profile, clientAppId));
        foreach (IConfigurationProfile profile in profiles)
        {
            // Each profile's items are requested under a ClientAppId built from the profile id
            // string, and they pass through ResultFilterAsync before the duplicate check.
            await foreach (IAnalysisDatatypeItem item in ResultFilterAsync<IAnalysisDatatypeItem>(
                               RetrieveItems(new ClientAppId(profile.ProfileId.ToString()))))
            {
                int uniqueId = GetAnalysisItemUniqueId(item);
                if (returnedItems.Contains(uniqueId))
                    continue;
                yield return item;
                returnedItems.Add(uniqueId);
            }
        }

        // Captures the datatype, item, time range and token of the outer call, so only the app id
        // differs between the client read and the profile reads.
        IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveItems(ClientAppId appId) =>
            DataManager.RetrieveAnalysisItemsAsync(appId, datatypeId, itemId, fromTime, toTime, ct);
    }

    public async IAsyncEnumerable<CustomAlertRequestData> RetrieveCustomAlertRequestsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // Builds the item part of the debug message, treating the all-items id separately from a
        // single item.
        string items = itemId.IsAll ? "all items" : $"item {itemId}";
        _log.Debug($"Retrieving custom alert request for datatype {datatypeId} with {items} for client {clientAppId}.");

        List<CustomAlertRequestData> customAlertRequests;
        try
        {
            using (CancellationTokenSource linkedSource = _tokenSource.LinkToken(ct))
            {
                await ValidateClientRegisteredAsync(clientAppId, linkedSource.Token).ConfigureAwait(false);
                // The whole result is read into a list inside the try because C# forbids yield
                // return inside a try block that has a catch clause. Reading eagerly lets
                // retrieval failures reach the catch, and the linked source is disposed before any
                // element is yielded.
                customAlertRequests = await DataManager
                    .RetrieveCustomAlertRequestsAsync(clientAppId, datatypeId, itemId, linkedSource.Token)
                    .ToListAsync(linkedSource.Token);
            }
        }
        catch (Exception ex)
        {
            // Passes the failure, with the datatype and item as context, to WrapAndLog along with
            // _log, and throws what it returns.
            throw ex.WrapAndLog($"{datatypeId} \"{itemId}\"", _log, "Retrieving custom alert request");
        }

        // Elements are yielded only after the list is complete, so the caller receives no item at
        // all if retrieval fails.
        foreach (CustomAlertRequestData customAlertRequest in customAlertRequests)
            yield return customAlertRequest;
    }
}
