using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 195: the hardware information alerter, loaded beside the TechHub service's alert manager. It alerts on each change,
/// in time order, of a Bluetooth adapter's MAC address (per adapter), of the baseboard EPPID and of the system model name.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class HardwareInformationAlerterTests
{
    private static SampleData Sample<T>(T data, int hour, string item) where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
        new(new CollectionDatatypeItem<T>(data, new ItemId(item), DateTimeOffset.UtcNow.AddHours(hour - 10)), RetrievalOptions.LastNSamples);

    [Fact]
    public void LoadedByItsAgentItAlertsOnEachChangeInTimeOrder()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.HardwareInformationAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<HardwareInformationAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.HardwareInformationAlerter started", log);
            var client = ClientAppId.New();
            List<IMessage> Run(IMessage alert, IAlertParameters parameters, Type type, params SampleData[] samples) =>
                alerter.RunAlert(((IMetadataProvider<AlertDatatypeMetadata>)alert).Metadata.DatatypeId, ItemId.All, new() { [client] = parameters },
                        new() { [type] = samples }, CancellationToken.None)[client]
                    .Select(a => alert.Descriptor.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            // Each adapter is compared with its own earlier addresses, and a change back alerts too.
            Assert.Equal([new BluetoothMacChangeAlert { PreviousMacAddress = "A", CurrentMacAddress = "B" }, new BluetoothMacChangeAlert { PreviousMacAddress = "B", CurrentMacAddress = "A" }],
                Run(new BluetoothMacChangeAlert(), new BluetoothMacChangeAlertParameters(), typeof(BluetoothStaticInfo),
                    Sample(new BluetoothStaticInfo { MacAddress = "A" }, 3, "Bt_0"), Sample(new BluetoothStaticInfo { MacAddress = "A" }, 1, "Bt_0"),
                    Sample(new BluetoothStaticInfo { MacAddress = "B" }, 2, "Bt_0"), Sample(new BluetoothStaticInfo { MacAddress = "C" }, 2, "Bt_1")));
            Assert.Equal([new MotherboardChangeAlert { PreviousBaseboardEPPID = "E1", CurrentBaseboardEPPID = "E2" }],
                Run(new MotherboardChangeAlert(), new MotherboardChangeAlertParameters(), typeof(SystemboardInfo),
                    Sample(new SystemboardInfo { BaseboardEPPID = "E2" }, 2, "Board"), Sample(new SystemboardInfo { BaseboardEPPID = "E1" }, 1, "Board")));
            Assert.Equal([new SystemModelChangeAlert { PreviousName = "M1", CurrentName = "M2" }],
                Run(new SystemModelChangeAlert(), new SystemModelChangeAlertParameters(), typeof(SystemInformation),
                    Sample(new SystemInformation { Name = "M1" }, 1, "System"), Sample(new SystemInformation { Name = "M2" }, 2, "System"), Sample(new SystemInformation { Name = "M2" }, 3, "System")));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(new MotherboardChangeAlert(), new MotherboardChangeAlertParameters(), typeof(SystemboardInfo)));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
