using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Analytics.Common
{
    /// <summary>
    /// A client's subscription to the alerts of one datatype and item: the alert parameters as the
    /// data manager stores them (serialized JSON, null for the datatype's defaults), when it was
    /// received and for how long it holds (<see cref="Timeout.InfiniteTimeSpan"/> for no expiry).
    /// </summary>
    public record AlertSubscription(ClientAppId ClientAppId, DatatypeId DatatypeId, ItemId ItemId, string Parameters, DateTimeOffset Received, TimeSpan Duration);
}
