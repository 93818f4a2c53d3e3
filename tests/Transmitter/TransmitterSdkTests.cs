using System.IO.Compression;
using Newtonsoft.Json.Linq;
using Torritix.Bradaza.Sdk.Transmitter;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using Torritix.Stubs.Intake;

namespace Torritix.Tests.Transmitter;

/// <summary>
/// The transmitter SDK as its plugin uses it: one client for the process, sending to the intake
/// stand-in. Each test uses its own schema, since the SDK caches routes by schema.
/// </summary>
public sealed class TransmitterSdkFixture : IDisposable
{
    public IntakeServer Server { get; } = new();
    public IMessageTransmitter Client { get; }

    public TransmitterSdkFixture()
    {
        Client = BradazaTransmitterClient.GetInstance(new ClientConfiguration
        {
            ServerURL = Server.BaseAddress,
            FolderPath = Path.Combine(Path.GetTempPath(), "p09a-sdk"),
            SDKLogConfig = new SDKLogConfiguration { LogLevel = SDKLogLevel.None },
            DeviceProfile = new DeviceProfile
            {
                ServiceTag = "ST12345", DeviceActiveID = Guid.NewGuid().ToString(), Manufacturer = "Torritix", Model = "Model 7",
                OsProfile = new OsProfile { OobeDate = "2026-01-01T00:00:00Z", OsVersion = "10.0.22631", ReleaseId = "23H2", GeoId = 0 }
            },
            CollectorAppVersion = "1.0.0",
            RetryEntities = new RetryEntities { MaxRetryCount = 1, InitialDelayInMilliseconds = 10 }
        });
    }

    public void Dispose() => Server.Dispose();
}

public class TransmitterSdkTests : IClassFixture<TransmitterSdkFixture>
{
    private readonly TransmitterSdkFixture _sdk;

    public TransmitterSdkTests(TransmitterSdkFixture sdk) => _sdk = sdk;

    private static ApplicationProfile App() => new() { ApplicationId = Guid.NewGuid().ToString(), SourceAgent = "Tests", SourceVersion = "1.0" };

    private static EventProfile Event() => new()
    {
        CollectingAgent = "DTM Agent", CollectingVersion = "1.0.0", EventDateTime = "2026-12-13T10:00:00.5+00:00", TelemetryID = Guid.NewGuid().ToString()
    };

    private static Message Message(int schemaId, string token = "jwt") => new()
    {
        SchemaId = schemaId, SchemaVersion = 1, Priority = 2, DataClassification = 30, Token = token,
        Payload = new JObject { ["cpu"] = 42 }
    };

    private IEnumerable<JObject> EventsOf(int schemaId) =>
        _sdk.Server.ReceivedAt(IntakeServer.EventsPath).Select(r => JObject.Parse(r.BodyText)).Where(e => (int)e["sid"] == schemaId);

    [Fact]
    public async Task A_message_goes_to_the_event_intake_that_the_data_uploader_names_with_its_metadata()
    {
        var app = App();
        var result = await _sdk.Client.SendMessageAsync(Message(5001), app, Event());

        Assert.True(result.Success, result.Message);
        Assert.Equal(TransmissionActionResult.Success, result.TransmissionAction);
        var sent = Assert.Single(EventsOf(5001));
        Assert.Equal(42, (int)sent["pld"]["cpu"]);
        Assert.Equal(app.ApplicationId, (string)sent["appId"]);
        Assert.Equal("ST12345", (string)sent["st"]);
        var route = Assert.Single(_sdk.Server.ReceivedAt(IntakeServer.EndpointPath), r => (int)JObject.Parse(r.BodyText)["sid"] == 5001);
        Assert.Equal("Bearer jwt", route.Headers["Authorization"]);
    }

    [Fact]
    public async Task A_heartbeat_refreshes_the_configuration_and_is_sent_at_most_six_times_a_day()
    {
        for (var i = 0; i < 7; i++)
        {
            await _sdk.Client.SendHeartBeatAsync("jwt", App(), Event());
        }

        Assert.NotEmpty(_sdk.Server.ReceivedAt(IntakeServer.ConfigurationPath));
        var beats = EventsOf(1).ToList();
        Assert.Equal(6, beats.Count);
        Assert.All(beats, b => Assert.Equal("HB", (string)b["pld"]["EventType"]));
    }

    [Fact]
    public async Task Local_faults_fail_the_upload_without_a_retry_and_send_nothing()
    {
        var noToken = await _sdk.Client.SendMessageAsync(Message(5002, token: ""), App(), Event());
        var noPayload = Message(5002);
        noPayload.Payload = null;
        var empty = await _sdk.Client.SendMessageAsync(noPayload, App(), Event());

        Assert.All(new[] { noToken, empty }, r =>
        {
            Assert.False(r.Success);
            Assert.Equal(TransmissionActionResult.Failed, r.TransmissionAction);
            Assert.Equal(TransmissionErrorType.Local, r.TransmissionErrorType);
        });
        Assert.Empty(EventsOf(5002));
    }

    [Fact]
    public async Task An_intake_that_is_unavailable_asks_for_a_retry_later_with_a_wait()
    {
        _sdk.Server.FailNext(IntakeServer.EventsPath, 503);
        _sdk.Server.FailNext(IntakeServer.EventsPath, 503);

        var result = await _sdk.Client.SendMessageAsync(Message(5003), App(), Event());

        Assert.False(result.Success);
        Assert.Equal(TransmissionActionResult.RetryLater, result.TransmissionAction);
        Assert.Equal(TransmissionErrorType.Network, result.TransmissionErrorType);
        Assert.InRange(result.RetryDurationInMinutes, 15, 24 * 60);
    }

    [Fact]
    public async Task A_precondition_code_from_the_intake_fails_the_upload()
    {
        _sdk.Server.FailNext(IntakeServer.EventsPath, 400, "{\"errors\":[{\"code\":20001,\"message\":\"a\"},{\"code\":20350,\"message\":\"bad schema\"}]}");

        var result = await _sdk.Client.SendMessageAsync(Message(5004), App(), Event());

        Assert.Equal(TransmissionActionResult.Failed, result.TransmissionAction);
        Assert.Contains("20350", result.Message);
    }

    [Fact]
    public async Task A_pause_that_the_data_uploader_asks_for_an_application_holds_back_its_route_only()
    {
        var app = App();
        _sdk.Server.FailNext(IntakeServer.EndpointPath, 400, "{\"errors\":[{\"code\":20250,\"message\":\"paused\",\"distransdurinmin\":30}]}");

        var first = await _sdk.Client.SendMessageAsync(Message(5005), app, Event());
        var routeCalls = _sdk.Server.ReceivedAt(IntakeServer.EndpointPath).Count();
        var second = await _sdk.Client.SendMessageAsync(Message(5005), app, Event());
        var otherApp = await _sdk.Client.SendMessageAsync(Message(5005), App(), Event());

        Assert.False(first.Success);
        Assert.Equal(TransmissionActionResult.Failed, second.TransmissionAction);
        Assert.Contains("disabled", second.Message);
        Assert.True(otherApp.Success, otherApp.Message);
        Assert.Equal(routeCalls + 1, _sdk.Server.ReceivedAt(IntakeServer.EndpointPath).Count());
    }

    [Fact]
    public async Task A_batch_goes_to_the_blob_intake_as_one_archive_of_its_valid_messages()
    {
        MessageUnit Unit(int schemaId, string time) => new()
        {
            Message = Message(schemaId), AppProfile = App(),
            EventProfile = new EventProfile { CollectingAgent = "DTM Agent", CollectingVersion = "1.0.0", EventDateTime = time, TelemetryID = Guid.NewGuid().ToString() }
        };
        var units = new List<MessageUnit> { Unit(1013, "2026-12-13T10:00:00Z"), Unit(1013, "2026-12-13T11:00:00Z"), Unit(5006, "2026-12-13T12:00:00Z") };

        var result = await _sdk.Client.SendMessageBatchAsync(units);

        Assert.True(result.Success, result.Message);
        Assert.Equal(new[] { TransmissionActionResult.Success, TransmissionActionResult.Success, default }, units.Select(u => u.TransmissionAction));
        var upload = Assert.Single(_sdk.Server.ReceivedAt(IntakeServer.BlobsPath), r => r.Path.EndsWith("-batch.zip"));
        using var zip = new ZipArchive(new MemoryStream(upload.Body));
        var entries = JArray.Parse(new StreamReader(zip.GetEntry("metadata.json")!.Open()).ReadToEnd());
        Assert.Equal(new[] { units[1].EventProfile.TelemetryID, units[0].EventProfile.TelemetryID }, entries.Select(e => (string)e["TID"]));
        Assert.All(entries, e => Assert.NotNull(zip.GetEntry((string)e["FNAME"])));
    }

    [Fact]
    public async Task A_file_goes_to_the_blob_intake_when_its_type_is_supported()
    {
        var path = Path.Combine(Path.GetTempPath(), $"p09a-{Guid.NewGuid()}.log");
        await File.WriteAllTextAsync(path, "log line");
        FileUploadMessage FileMessage(string extension) => new()
        {
            SchemaId = 5007, SchemaVersion = 1, Priority = 2, DataClassification = 30, Token = "jwt",
            FileName = "support", FileExtension = extension, FilePath = path, FileType = "Log", OriginalByteSize = 8, CompressedByteSize = 8
        };
        try
        {
            var sent = await _sdk.Client.UploadFileAsync(FileMessage("LOG"), App(), Event());
            var refused = await _sdk.Client.UploadFileAsync(FileMessage("exe"), App(), Event());

            Assert.True(sent.Success, sent.Message);
            var upload = Assert.Single(_sdk.Server.ReceivedAt(IntakeServer.BlobsPath + "/support"));
            Assert.EndsWith("support.log", upload.Path);
            Assert.Equal("log line", upload.BodyText);
            Assert.Equal(TransmissionActionResult.Failed, refused.TransmissionAction);
            Assert.Equal(TransmissionErrorType.Local, refused.TransmissionErrorType);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public async Task A_configuration_part_that_expired_is_asked_for_with_its_own_rule_key()
    {
        var standard = _sdk.Server.TransmissionConfiguration;
        // The routing part is cached for no time, so the next load asks for it alone.
        _sdk.Server.TransmissionConfiguration = standard.Replace("\"roucnf\":{\"ctm\":60", "\"roucnf\":{\"ctm\":0");
        await _sdk.Client.RefreshTransmissionConfigAsync("jwt", App(), Event(), default, forceRefresh: true);
        var asked = _sdk.Server.ReceivedAt(IntakeServer.ConfigurationPath).Count();

        await _sdk.Client.RefreshTransmissionConfigAsync("jwt", App(), Event(), default);
        var request = JObject.Parse(Assert.Single(_sdk.Server.ReceivedAt(IntakeServer.ConfigurationPath).Skip(asked)).BodyText);
        _sdk.Server.TransmissionConfiguration = standard;
        await _sdk.Client.RefreshTransmissionConfigAsync("jwt", App(), Event(), default, forceRefresh: true);

        Assert.Equal("stand-in", (string)request["cnfGrpKey"]);
        Assert.Equal("rou", (string)request["cnfRuleKey"]);
    }

    [Fact]
    public void An_error_with_an_exception_writes_the_exception_into_the_sdk_log()
    {
        var folder = Path.Combine(Path.GetTempPath(), $"p09a-sdklog-{Guid.NewGuid()}");
        SDKLogger.ConfigureLogger(new ClientConfiguration { FolderPath = folder, SDKLogConfig = new SDKLogConfiguration { LogLevel = SDKLogLevel.All } });

        SDKLogger.Error("upload failed", new InvalidOperationException("intake refused the batch"));

        using var log = new StreamReader(new FileStream(Path.Combine(folder, SDKLogger.BRADAZA_TRANSMISSION_LOG_FOLDER, "TransmitterSDK.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        var text = log.ReadToEnd();
        Assert.Contains("upload failed", text);
        Assert.Contains("intake refused the batch", text);
    }
}
