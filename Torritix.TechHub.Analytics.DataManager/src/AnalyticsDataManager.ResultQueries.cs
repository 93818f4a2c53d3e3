using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

using Torritix.TechHub.Sdk.Common;
using Newtonsoft.Json;

#if NETFRAMEWORK
using NotSupportedException = Torritix.TechHub.Sdk.Exceptions.NotSupportedException;
using TaskAsyncEnumerableExtensions=Torritix.TechHub.Common.TaskAsyncEnumerableExtensions;

#endif

namespace Torritix.TechHub.Analytics.DataManager
{
#pragma warning disable CA1506
	public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
#pragma warning restore CA1506
	{

		

		#region Data Retrieval

		/// <summary>
		/// async enumerable of Result alerts within the given range.
		/// </summary>
		/// <param name="datatypeId">The datatype to retrieve;</param>
		/// <param name="itemId">The item on which the datatype was evaluated.</param>
		/// <param name="range">The time range to work with.</param>
		/// <param name="cancellationToken">The cancellation token to respect.</param>
		public async IAsyncEnumerable<(long time, IAlertDatatypeItem datum, string clientAppId)> GetResultAlertsAsync(DatatypeId datatypeId, ItemId itemId, TimeRange range,[EnumeratorCancellation] CancellationToken cancellationToken)
		{
			// This token will be signalled if either the plugin is stopped, or the token provided
			// to this enumerable is signalled.

			using var linkedTokens = LinkToken(cancellationToken);
			// Watch cancellation
			var ct = linkedTokens.Token;
			ct.ThrowIfCancellationRequested();


			// Wait here until the plugin is started.
			await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

			await foreach (var (time, datum, clientAppId) in RetrieveSavedAlertDataWithIdsHelperAsync(datatypeId, itemId, new[]
			               {
				               (await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), ct).ConfigureAwait(false), ">="),
				               (await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), ct).ConfigureAwait(false), "<="),
				               (await CreateParameterAsync("ComputedAlertType", 2L, DbType.Int64, ct).ConfigureAwait(false),"=")
			               }, ct).ConfigureAwait(false))
			{
				ct.ThrowIfCancellationRequested();
				
				yield return (time, datum, clientAppId);
			}
		}

		

		/// <summary>
		/// Get an async enumerable of analysis for the given time range.
		/// </summary>
		/// <param name="clientAppId">The client being asked for</param>
		/// <param name="datatypeId">The datatype to retrieve;</param>
		/// <param name="itemId">The item on which the datatype was evaluated.</param>
		/// <param name="range">The time range to work with.</param>
		/// <param name="cancellationToken">The cancellation token to respect.</param>
		public async IAsyncEnumerable<IAnalysisDatatypeItem> GetAnalysisForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, [EnumeratorCancellation] CancellationToken cancellationToken)
		{
			// This token will be signalled if either the plugin is stopped, or the token provided
			// to this enumerable is signalled.

			using var linkedTokens = LinkToken(cancellationToken);
			// Watch cancellation
			var ct = linkedTokens.Token;

			// Wait here until the plugin is started.
			await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
			
			await foreach (var analysisItem in RetrieveSavedAnalysisDataForClientHelperAsync(clientAppId,datatypeId,itemId,new[]
			              {
				              (await CreateParameterAsync("FromTime", range.Start.ToUniversalTime(), ct).ConfigureAwait(false), ">="),
				              (await CreateParameterAsync("ToTime", range.End.ToUniversalTime(), ct).ConfigureAwait(false), "<="),
				              (await CreateParameterAsync("ComputedAlertType", 2L, DbType.Int64, ct).ConfigureAwait(false),"=")
			              }, ct).ConfigureAwait(false))
			{
				ct.ThrowIfCancellationRequested();
				yield return analysisItem;
			}
		}

		#endregion

	}

}
