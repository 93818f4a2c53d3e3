/*
 * Serves client requests for saved alert and analysis data by forwarding them to DataManager, but
 * only for clients the handler accepts. The ids-based query waits for notification support to
 * start and validates the client's registration first. The ForClient queries instead fetch
 * configurations under "requestor/" plus the plugin identity and query only when one lists the
 * client. The setup override hooks initialization changes.
 */
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

namespace Torritix.TechHub.Analytics;

public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager> 
{
#region setup
    protected override async Task EnsureBaseInitializedAsync() 
    {
        // Subscribing before the state check means a later transition still reaches the handler.
        // The direct call covers a state already reached before subscribing.
        this.InitializationChanged += this.OnBaseInitializationChanged;
        if (await this.GetInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized)
            this.OnBaseInitialized(InitializationState.Initialized);
    }
#endregion
#region public functions
    public async IAsyncEnumerable<(IAlertDatatypeItem, string)> RetrieveSavedAlertDataWithIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId? itemId, DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct = default) 
    {
        // Both awaits finish before the first item is produced, so a failed registration check
        // surfaces on the first MoveNextAsync.
        await this._notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await this.ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        // Each DataManager tuple is reduced to its second and third elements and then passed
        // through ResultFilterAsync.
        await foreach(var x in ResultFilterAsync(this.DataManager.RetrieveSavedAlertDataWithIdsAsync(datatypeId, itemId, fromTime, toTime, ct).Select(x => (x.Item2, x.Item3))))
            yield return x;
    }
    /// <summary>
    /// Nothing runs until the sequence is enumerated, apart from the debug log. Only Item2 of each
    /// result reaches the caller.
    /// </summary>
    public IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId? itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct = default) 
    {
        this._logger.Debug($"Processing for client {clientAppId}");
        // Take(1) makes the analysis query run at most once even when several configurations list
        // the client. With no match the result is empty.
        return this.DataManager.GetConfigurationsAsync(false, $"requestor/{this._pluginIdentity}", ct).Where(p => p.AssociatedClientApplications.FirstOrDefault(c => c.Id == clientAppId) != null).Take(1).SelectMany(_ => this.DataManager.RetrieveSavedAnalysisDataForClientAsync(clientAppId!, datatypeId, itemId, fromTime, toTime, ct)).Select(x => x.Item2);
    }
    public IAsyncEnumerable<(IAlertDatatypeItem, string)> RetrieveSavedAlertDataForClientAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId? itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct = default) 
    {
        // Uses the same configuration gate as the analysis query, but results are returned
        // unfiltered and nothing is logged.
        return this.DataManager.GetConfigurationsAsync(false, $"requestor/{this._pluginIdentity}", ct).Where(p => p.AssociatedClientApplications.FirstOrDefault(c => c.Id == clientAppId) != null).Take(1).SelectMany(_ => this.DataManager.RetrieveSavedAlertDataForClientAsync(clientAppId!, datatypeId, itemId, fromTime, toTime, ct));
    }
    public  IAsyncEnumerable<(IAlertDatatypeItem, string)> RetrieveSavedAlertDataForClientAsync(ClientAppId? clientAppId, DatatypeId datatypeId, ItemId? itemId, TimeRange range, CancellationToken ct = default) 
    {
        this._logger.Debug($"Processing for client {clientAppId}");
        // The query runs once if at least one configuration lists the client, and no matching
        // configuration yields an empty sequence.
        return this.DataManager.GetConfigurationsAsync(false, $"requestor/{this._pluginIdentity}", ct).Where(p => p.AssociatedClientApplications.Any(c=>c.Id==clientAppId)).Take(1).SelectMany(_ =>
        {
            // The registered datatype's own id is used for the query, not the datatypeId argument.
            var registeredDatatype = this.DataManager.GetRegisteredDatatype(datatypeId);
            // Realtime datatypes are queried with range.Start and range.End, and other datatypes
            // with the TimeRange itself. Both outcomes go through ResultFilterAsync.
            return ResultFilterAsync(registeredDatatype.IsRealtime ? this.DataManager.RetrieveSavedAlertDataForClientAsync(clientAppId!, registeredDatatype.DatatypeId, itemId, range.Start, range.End, ct) : this.DataManager.RetrieveSavedAlertDataForClientAsync(clientAppId!, registeredDatatype.DatatypeId, itemId, range, ct));
        });
    }
#endregion
}
