using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// A client app that asked for a results row.
/// </summary>
internal sealed class RequestingAppIdRecord(ClientAppId clientAppId)
{
    public ClientAppId ClientAppId { get; } = clientAppId;

    public RegisteredObject? ResultsTableName { get; set; }

    public long ResultsRowId { get; set; }
}
