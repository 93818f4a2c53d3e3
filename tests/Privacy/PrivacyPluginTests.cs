using Torritix.DTM.PrivacyPlugin.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Privacy;

/// <summary>
/// 183: the DTM privacy plugin, which the TechHub service loads beside the transmission manager that requires it;
/// it hashes the personal fields of the datatypes in its map before a transmission leaves the machine. The agent
/// that loads it is the agent of the process, as the service's is, through which the plugin logs.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PrivacyPluginTests
{
    private static readonly string[] PluginWildcard = ["Torritix.DTM.PrivacyPlugin.dll"];
    private static readonly ClientInformation Client = new(ClientAppId.New(), "Tests", "1.0.0");

    [Fact]
    public async Task ThePluginHashesTheMappedFieldsOfAMappedDatatype()
    {
        var (agent, log) = AgentRunner.Run(PluginWildcard, current: true);
        try
        {
            Assert.Contains("Plugin Torritix.DTM.PrivacyPlugin.Privacy started", log);
            var system = new CollectionDatatypeItem<SystemInformation>(
                new SystemInformation { Hostname = "host-17", Name = "Model 5440" }, new ItemId("system"), DateTimeOffset.Now)
                { PluginId = Guid.NewGuid(), PluginVersion = new Version(1, 0) };

            var result = await AnonymizeAsync(agent.FindPluginByType<IPrivacy>(),
                new PayloadUnit(new SystemInformation().Metadata.DatatypeId, [system]) { Status = new PayloadUnit.Success() });

            var item = Assert.Single(Assert.Single(result.Data.PayloadUnits).Content);
            var hashed = SystemInformation.Parser.ParseFrom(item.SerializedBlob);
            Assert.True(item.AnonymizedData);
            Assert.False(string.IsNullOrEmpty(hashed.Hostname));
            Assert.NotEqual("host-17", hashed.Hostname);
            // Only the mapped fields change.
            Assert.Equal("Model 5440", hashed.Name);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task ADatatypeOutsideTheMapIsHandedOnAsTheSameUnit()
    {
        var (agent, _) = AgentRunner.Run(PluginWildcard, current: true);
        try
        {
            var mouse = new CollectionDatatypeItem<MouseData>(new MouseData { Name = "mouse" }, new ItemId("mouse-1"), DateTimeOffset.Now);

            var result = await AnonymizeAsync(agent.FindPluginByType<IPrivacy>(),
                new PayloadUnit(new MouseData().Metadata.DatatypeId, [mouse]) { Status = new PayloadUnit.Success() });

            var unit = Assert.Single(result.Data.PayloadUnits);
            Assert.Equal(new MouseData().Metadata.DatatypeId, unit.DatatypeId);
            Assert.Same(mouse, Assert.Single(unit.Content));
            Assert.False(mouse.AnonymizedData);
        }
        finally
        {
            agent.StopThread();
        }
    }

    private static async Task<TransmissionDataUnit<TransmissionData>> AnonymizeAsync(IPrivacy privacy, PayloadUnit unit)
    {
        var data = new TransmissionData(Client, new TransmissionConfiguration(12, 3, DataClassificationId.Diagnostic, Priority.High, []), [unit]);
        return Assert.IsType<TransmissionDataUnit<TransmissionData>>(
            await privacy.AnonymizeAsync(TransmissionDataUnit.Create(data, TransmissionId.New(), DateTimeOffset.Now)));
    }
}
