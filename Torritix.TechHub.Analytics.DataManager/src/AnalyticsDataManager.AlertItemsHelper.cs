using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using System.Data;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The analytics data manager plugin.
/// </summary>
public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager, IStreamingSupport, IRegistrationSupport, IDataManagement, IInitializationNotificationSupport, IConfigurationProfilePersistence, IDatatypeStatePersistence
{
	#region Fields

	// Left out: IPluginContext stands nowhere and nothing reads the field.
#if NOT_IN_TREE
	private IPluginContext? _pluginContext;
#endif

	#endregion Fields
}

public sealed partial class AnalyticsDataManager
{
	#region Internal helper methods

	/// <summary>
	/// Streams one tuple per stored alert result row matching the data type, optionally narrowed to
	/// one item and to the extra conditions. All conditions are joined with AND. If no rows come
	/// back, nothing is yielded.
	/// </summary>
	private async IAsyncEnumerable<(long Id, IAlertDatatypeItem Result, string? Parameters)> GetItemsForDatatypeAndItemIdAsync([EnumeratorCancellation] CancellationToken ct, DatatypeId datatypeId, ItemId itemId, IEnumerable<(IDbDataParameter Parameter, string Operator)>? additionalQueryParameters)
	{
		ct.ThrowIfCancellationRequested();
		List<(IDbDataParameter Parameter, string Operator)> queryParameters = [];
		queryParameters.Add((await CreateParameterAsync("DatatypeId", datatypeId, ct).ConfigureAwait(continueOnCapturedContext: false), "="));
		// The ItemId condition is added only for a specific item. Otherwise every item of the data
		// type matches.
		if (itemId.IsSpecific)
		{
			queryParameters.Add((await CreateParameterAsync("ItemId", itemId, ct).ConfigureAwait(continueOnCapturedContext: false), "="));
		}
		if (additionalQueryParameters != null)
		{
			// Extra conditions are appended after the DatatypeId and ItemId ones, so they can only
			// narrow the result further.
			queryParameters.AddRange(additionalQueryParameters);
		}
		using DataSet set = await _dataStore.ReadRecordByReferenceAsync(AlertResults(), queryParameters, "AND", ct).ConfigureAwait(continueOnCapturedContext: false);
		DataTable? firstTable = set.Tables[0];
		// An empty or missing table, or a null first row, ends the sequence without reading any
		// row.
		if (firstTable?.Rows?.Count is null or 0 || firstTable!.Rows[0] == null)
		{
			yield break;
		}
		foreach (DataRow current in firstTable.AsEnumerable())
		{
			// Cancellation is checked before each row, so a cancelled consumer stops between items
			// rather than after the whole table.
			ct.ThrowIfCancellationRequested();
			long id = current.GetIntegerField("Id");
			IAlertDatatypeItem result = await CreateAlertDatatypeItemAsync(current, ct);
			// Parameters is read as a string and may be null.
			yield return (id, result, current.Field<string>("Parameters"));
		}
	}

	#endregion Internal Helper methods
}
