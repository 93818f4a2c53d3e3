/*
 * Streams saved analysis items for one datatype and item, each paired with a long id and limited
 * to a time window. Both overloads follow the same steps: link the caller's token, wait on
 * _notificationSupport, turn the window's bounds into two database parameters, pair them with >=
 * and <=, then hand the query to RetrieveSavedAnalysisDataWithIdsHelperAsync and re-yield its
 * results.
 */
namespace Torritix.TechHub.Analytics.DataManager;

#region using

using System.Data;
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

using NotificationType = DTP.Workflow.Common.NotificationType;

#endregion

public sealed partial class AnalyticsDataManager : BaseDataManager
{
    #region Public APIs

    public async IAsyncEnumerable<System.ValueTuple<long, IAnalysisDatatypeItem>> RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The source is disposed when enumeration finishes or the enumerator is disposed early.
        // Its one token governs the wait, the parameter creation and the helper's stream.
        using var cancellationTokenSource = LinkToken(cancellationToken);

        await _notificationSupport.WaitForStartAsync(cancellationTokenSource.Token).ConfigureAwait(false);

        // Both bounds are passed as given, keeping their offsets, and both use the name Timestamp.
        // The TimeRange overload converts its bounds to UTC first.
        var fromId = await CreateParameterAsync("Timestamp", from, cancellationTokenSource.Token).ConfigureAwait(false);
        var toId = await CreateParameterAsync("Timestamp", to, cancellationTokenSource.Token).ConfigureAwait(false);

        var range = new (IDbDataParameter, string)[] { (fromId, ">="), (toId, "<=") };

        await foreach (var item in RetrieveSavedAnalysisDataWithIdsHelperAsync(datatypeId, itemId, range, cancellationTokenSource.Token).ConfigureAwait(false))
        {
            // Checking before each yield stops the stream on a cancellation that arrives between
            // items, even when the helper has already produced the next one.
            cancellationTokenSource.Token.ThrowIfCancellationRequested();
            yield return item;
        }
    }

    public async IAsyncEnumerable<System.ValueTuple<long, IAnalysisDatatypeItem>> RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        using var cancellationTokenSource = LinkToken(cancellationToken);

        await _notificationSupport.WaitForStartAsync(cancellationTokenSource.Token).ConfigureAwait(false);

        // Start and End are converted to UTC before they become the FromTime and ToTime
        // parameters.
        var fromId = await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), cancellationTokenSource.Token).ConfigureAwait(false);
        var toId = await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), cancellationTokenSource.Token).ConfigureAwait(false);

        var items = new (IDbDataParameter, string)[] { (fromId, ">="), (toId, "<=") };
        await foreach (var item in RetrieveSavedAnalysisDataWithIdsHelperAsync(datatypeId, itemId, items, cancellationTokenSource.Token).ConfigureAwait(false))
        {
            cancellationTokenSource.Token.ThrowIfCancellationRequested();
            yield return item;
        }
    }

    #endregion
}
