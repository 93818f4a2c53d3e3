using System.Data;
using System.Globalization;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The stored requests of the analytics data manager's tables, read back from their rows.
/// </summary>
internal static class DataRowExtensions
{
    /// <summary>
    /// The custom alert request of a <c>CustomAlerts</c> row; its parameters stay in their stored
    /// (JSON) form. An empty item id is every item.
    /// </summary>
    public static CustomAlertRequestData ToCustomAlertRequestData(this DataRow row)
    {
        var itemId = row.Field<string>("ItemId");
        return CustomAlertRequestData.Create(
            new ClientAppId(row.Field<string>("ClientAppId")!),
            new DatatypeId(row.Field<string>("DatatypeId")!),
            string.IsNullOrWhiteSpace(itemId) ? ItemId.All : new ItemId(itemId),
            row.Field<string>("Parameters")!,
            new CustomAlertRequestId(row.Field<string>("RequestId")!),
            DateTimeOffset.Parse(row.Field<string>("Received")!, CultureInfo.InvariantCulture),
            TimeSpan.Parse(row.Field<string>("Duration")!, CultureInfo.InvariantCulture));
    }
}
