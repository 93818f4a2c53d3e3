/*
 * Plugin that exposes a single collection method for biometric sensor items. Each call rebuilds
 * the full sensor list through the retriever. It then returns every item, or only the items whose
 * ItemId equals the requested one.
 */
namespace Torritix.TechHub.Plugins;

using Client.Framework.Interfaces;
using Common;
using Common.Attributes;
using Common.Utilities.BaseClasses;
using Datatypes;
using Sdk.Common.Identifiers;

[DtpPlugin(Id, Name, Description)]
public class BiometricSensorCollector : BaseCollectorPlugin
{
    private const string Id = "{7c992618-feaa-4dae-818c-926460c519e6}";
    private const string Name = "Biometric Sensor Collector Plugin";
    private const string LogId = "BioColl";
    private const string Description = "Collect biometric sensor data";
    private readonly IBiometricSensorRetriever _retriever;
    /// <summary>
    /// Internal so the retriever can log failures with this same text.
    /// </summary>
    internal const string ErrorMessage = "Failure during the collection of Biometric Sensor information.";

    /// <summary>
    /// The retriever is given the log set up by the base constructor under the "BioColl" id.
    /// </summary>
    public BiometricSensorCollector(IAgent agent)
        : base("BioColl") => this._retriever = new BiometricSensorRetriever(this._log);

    [CollectionMethod]
    private List<CollectionDatatypeItem<BiometricSensorInfo>> CollectBiometricSensorInfo(ItemId itemId, CancellationToken cancellationToken)
    {
        var biometricSensorInfos = this._retriever.GetAllBiometricSensorData();

        // Null means no devices were enumerated. An empty list is returned even for a specific
        // itemId, so no exception is thrown in that case.
        if (biometricSensorInfos == null)
        {
            return new List<CollectionDatatypeItem<BiometricSensorInfo>>();
        }

        if (itemId.IsAll)
        {
            return biometricSensorInfos
                .Select(biometricSensorInfo => new CollectionDatatypeItem<BiometricSensorInfo>(
                    biometricSensorInfo.Data,
                    biometricSensorInfo.ItemId,
                    biometricSensorInfo.CollectionTime))
                .ToList();
        }

        // Requested ids must equal the "Biometric_" plus device-instance-id form that the
        // retriever builds.
        var specifiedBiometricSensorInfos = biometricSensorInfos
           .Where(biometricSensorInfo => biometricSensorInfo.ItemId == itemId)
           .Select(biometricSensorInfo => new CollectionDatatypeItem<BiometricSensorInfo>(
                biometricSensorInfo.Data,
                biometricSensorInfo.ItemId,
                biometricSensorInfo.CollectionTime))
           .ToList();

        // An unknown id throws, but only when at least one sensor was collected.
        if (!specifiedBiometricSensorInfos.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }

        return specifiedBiometricSensorInfos;
    }
}
