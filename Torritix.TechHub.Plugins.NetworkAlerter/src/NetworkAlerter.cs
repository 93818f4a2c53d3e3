/*
 * Raises network alerts by comparing consecutive samples of collected data. Each alert method
 * throws if its input is empty, groups the samples by item, orders each group by timestamp, and
 * emits one alert for every adjacent pair whose value differs. The three methods share this
 * pattern and differ only in data source and compared field: MAC address for LAN and WLAN, device
 * model for WWAN. Each dependency record holds the single sample sequence one method reads.
 */
namespace Torritix.TechHub.Plugins;

using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

[DtpPlugin(
    id: Id,
    name: Name,
    description: Description)]
public class NetworkAlerter : BaseAlerterPlugin
{
    /// <summary>
    /// These constants feed the plugin attribute above, and LogId is passed to the base class
    /// constructor.
    /// </summary>
    private const string Id = "{9a7e4446-b9ca-448c-87d8-73d304d7a2e4}";
    private const string Name = "Network Alerter";
    private const string LogId = "NetAlert";
    private const string Description = "Network Alerter";

    public NetworkAlerter(IAgent agent)
        : base(LogId)
    {
    }

    [AlertMethod]
    private List<AlertDatatypeItem<LanMacChangeAlert>> LanMacChangeAlerter(ItemId itemId, LanMacChangeAlertParameters parameters, LanMacChangeDependencies dependencies, CancellationToken ct)
    {
        // An empty sequence is reported as an insufficient-dependencies exception naming the
        // property, instead of returning an empty alert list.
        if (!dependencies.LANStaticData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.LANStaticData));
        }

        return [.. this.GroupSamplesByItemId([.. dependencies.LANStaticData]).SelectMany(sample =>
        {
            // Sorting by timestamp first makes each compared pair follow collection order rather
            // than input order.
            var orderedSample = sample.Value.OrderBy(x => x.Timestamp).Select(x => x.Data.MACAddress).ToArray();
            // The index starts at 1 so each value is compared with its predecessor, and a
            // single-sample group yields no alerts. For example, A, A, B, A gives two alerts: A→B
            // and B→A. Each alert carries the group key and the current UTC time, not the sample's
            // timestamp.
            return Enumerable.Range(1, orderedSample.Length - 1).Where(ai => orderedSample[ai - 1] != orderedSample[ai]).Select(aj => new AlertDatatypeItem<LanMacChangeAlert>(new LanMacChangeAlert { PreviousMacAddress = orderedSample[aj - 1], CurrentMacAddress = orderedSample[aj] }, sample.Key, DateTimeOffset.UtcNow));
        })];
    }

    [AlertMethod]
    private List<AlertDatatypeItem<WlanMacChangeAlert>> WlanMacChangeAlerter(ItemId itemId, WlanMacChangeAlertParameters parameters, WlanMacChangeDependencies dependencies, CancellationToken ct)
    {
        if (!dependencies.WLANStaticData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.WLANStaticData));
        }

        return [.. this.GroupSamplesByItemId([.. dependencies.WLANStaticData]).SelectMany(sample =>
        {
            // Same consecutive comparison as the LAN method, applied to WLAN MAC addresses.
            var orderedSample = sample.Value.OrderBy(x => x.Timestamp).Select(x => x.Data.MACAddress).ToArray();
            return Enumerable.Range(1, orderedSample.Length - 1).Where(ai => orderedSample[ai - 1] != orderedSample[ai]).Select(aj => new AlertDatatypeItem<WlanMacChangeAlert>(new WlanMacChangeAlert { PreviousMacAddress = orderedSample[aj - 1], CurrentMacAddress = orderedSample[aj] }, sample.Key, DateTimeOffset.UtcNow));
        })];
    }

    [AlertMethod]
    private List<AlertDatatypeItem<WwanDeviceChangeAlert>> WwanDeviceChangeAlerter(ItemId itemId, WwanDeviceChangeAlertParameters parameters, WwanDeviceChangeDependencies dependencies, CancellationToken ct)
    {
        if (!dependencies.WWANData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.WWANData));
        }

        return [.. this.GroupSamplesByItemId([.. dependencies.WWANData]).SelectMany(sample =>
        {
            // Compares device model strings instead of MAC addresses, so each model change between
            // neighbouring samples raises one alert.
            var orderedSample = sample.Value.OrderBy(x => x.Timestamp).Select(x => x.Data.Model).ToArray();
            return Enumerable.Range(1, orderedSample.Length - 1).Where(i => orderedSample[i - 1] != orderedSample[i])
                .Select(i => new AlertDatatypeItem<WwanDeviceChangeAlert>(new WwanDeviceChangeAlert { PreviousModel = orderedSample[i - 1], CurrentModel = orderedSample[i] }, sample.Key, DateTimeOffset.UtcNow));
        })];
    }

    /// <summary>
    /// Input for the LAN method; the property name is what the exception reports when the sequence
    /// is empty.
    /// </summary>
    [AlertDependencies]
    private record LanMacChangeDependencies(IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<LANStaticData>> LANStaticData);

    /// <summary>
    /// Input for the WLAN method, checked for emptiness the same way.
    /// </summary>
    [AlertDependencies]
    private record WlanMacChangeDependencies(IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<WLANStaticData>> WLANStaticData);

    /// <summary>
    /// Input for the WWAN method, whose samples supply the model compared above.
    /// </summary>
    [AlertDependencies]
    private record WwanDeviceChangeDependencies(IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<WWANData>> WWANData);
}
