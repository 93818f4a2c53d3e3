namespace Torritix.TechHub.Analytics.DataManager;

using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using global::Torritix.TechHub.Common.PluginInterfaces;


/// <summary>
/// Data manager plugin for DTM.
/// </summary>
public sealed partial class AnalyticsDataManager : TechHub.Sdk.Common.Utilities.BaseClasses.BaseDataManager, IStreamingSupport, IRegistrationSupport, IInitializationNotificationSupport, IDataManagement, IDatatypeStatePersistence, IConfigurationProfilePersistence
{
    /// <summary>
    /// Streams Analytics rows in a time window for a single datatype/item/client.
    /// </summary>
    /// <param name="dataTypeId">Datatype instance identifier.</param>
    /// <param name="itemId">Item identifier within the datatype.</param>
    /// <param name="clientAppId">Client application identifier that owns the data.</param>
    /// <param name="range">Time range containing start/end timestamps.</param>
    /// <param name="cancellationToken">Token used to cancel enumeration.</param>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(
        DatatypeId dataTypeId, 
        ItemId itemId, 
        ClientAppId clientAppId, 
        TimeRange range, 
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The caller's token is combined with the plugin's own token, so either one stops the
        // stream; disposing the link when enumeration ends releases that registration.
        using var linked = this.LinkToken(cancellationToken);
        var token = linked.Token;
        // No query runs until the plugin has started, and this wait also ends early on
        // cancellation.
        await this._notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);

        // Both bounds are converted to UTC before becoming parameters, so a local-time range
        // matches the stored values.
        var fromTimeParam = await this.CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), token).ConfigureAwait(false);

        var toTimeParam = await this.CreateParameterAsync("ToTime", range.End.ToUniversalTime(), token).ConfigureAwait(false);

        // Both bounds are inclusive, so a row stamped exactly at the start or end of the range is
        // returned.
        await foreach (var rowItem in this.RetrieveSavedAnalysisDataForClientHelperAsync(
            clientAppId, 
            dataTypeId, 
            itemId, 
            [(fromTimeParam, ">="), (toTimeParam, "<=")], 
            token).ConfigureAwait(false))
        {
            // Checking before each yield stops the stream between rows even when the helper does
            // not observe the token itself.
            token.ThrowIfCancellationRequested();
            yield return rowItem;
        }
    }
}
