using Newtonsoft.Json;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// 031: the data of a transmission as a client hands it to the transmission manager, and as its store keeps it.
/// </summary>
public class TransmissionDataTests
{
    private static readonly ClientInformation Client = new(ClientAppId.New(), "ClientApp", "4.2.0");
    private static readonly DatatypeId Mouse = new MouseData().Metadata.DatatypeId;
    private static readonly DatatypeId Board = new SystemboardInfo().Metadata.DatatypeId;

    [Fact]
    public void TransmissionTakesItsUnitsHighestClassificationAndStampsTheClientOnEachUnit()
    {
        var other = ClientAppId.New();
        var configuration = new TransmissionConfiguration(12, 3, DataClassificationId.Diagnostic, Priority.High, [0x0A, 0xFF]);
        var mouse = new CollectionDatatypeItem<MouseData>(new MouseData { Name = "mouse" }, new ItemId("mouse-1"), DateTimeOffset.Now);
        var data = new TransmissionData(Client, configuration,
        [
            new PayloadUnit(Mouse, [mouse], DataClassificationId.GeneralIT, [other, Client.ClientAppId]) { Status = new PayloadUnit.Success() },
            new PayloadUnit(Board, [], DataClassificationId.Unknown, []) { Status = new PayloadUnit.Failure() },
        ], new() { ["cachedfile_path_1"] = "/tmp/upload.zip", ["other"] = "x" });

        // Raised to the units' highest; the caller's configuration stays as it was.
        Assert.Equal((12, 3, Priority.High, DataClassificationId.GeneralIT),
            (data.Configuration.SchemaId, data.Configuration.SchemaVersion, data.Configuration.Priority, data.Configuration.DataClassificationId));
        Assert.Equal(DataClassificationId.Diagnostic, configuration.DataClassificationId);
        // A unit of unknown classification takes the configuration's; the client joins every unit once.
        var (mouseUnit, boardUnit) = (data.PayloadUnits.First(), data.PayloadUnits.Last());
        Assert.Equal(DataClassificationId.Diagnostic, boardUnit.DataClassificationId);
        Assert.Equal([other, Client.ClientAppId], mouseUnit.ClientAppIds);
        Assert.Equal([Client.ClientAppId], boardUnit.ClientAppIds);
        Assert.Equal(["/tmp/upload.zip"], data.GetCachedFiles());
        // A lower unit classification does not lower the configuration's.
        Assert.Equal(DataClassificationId.Diagnostic,
            new TransmissionData(Client, configuration, [new PayloadUnit(Board, []) { Status = new PayloadUnit.Success() }]).Configuration.DataClassificationId);

        // Every unit needs a status.
        Assert.Throws<InvalidOperationException>(() => new TransmissionData(Client, configuration, [new PayloadUnit(Board, [])]));

        // The store writes the queued unit with every type name and reads it back as the migration does.
        var unit = TransmissionDataUnit.Create(data, TransmissionId.New(), DateTimeOffset.Now);
        var json = JsonConvert.SerializeObject(unit, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
        var restored = Assert.IsType<TransmissionDataUnit<TransmissionData>>(
            JsonConvert.DeserializeObject<TransmissionDataUnit>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto }));
        Assert.Equal((unit.Id, unit.CreationTime, Client), (restored.Id, restored.CreationTime, restored.Data.ClientInfo));
        Assert.Equal(data.Configuration.DataClassificationId, restored.Data.Configuration.DataClassificationId);
        Assert.Equal([0x0A, 0xFF], restored.Data.Configuration.Thumbprint);
        Assert.Equal([typeof(PayloadUnit.Success), typeof(PayloadUnit.Failure)], restored.Data.PayloadUnits.Select(u => u.Status.GetType()));
        Assert.Equal([other, Client.ClientAppId], restored.Data.PayloadUnits.First().ClientAppIds);
        var item = Assert.Single(restored.Data.PayloadUnits.First().Content);
        Assert.Equal((new ItemId("mouse-1"), "mouse"), (item.ItemId, MouseData.Parser.ParseFrom(item.SerializedBlob).Name));
    }
}
