using System.Reflection;
using System.Runtime.InteropServices;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using Cps = Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 190: the ControlVault collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin
/// whose ControlVault telemetry it reads. The vendor library is not on this machine, so the telemetry is unsupported there.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ControlVaultCollectorTests
{
    [Fact]
    public void LoadedBesideThePlatformServicesItFindsTheTelemetryUnsupportedAndRefusesToCollect()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ControlVaultCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<ControlVaultCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CommonPlatformServices.CommonPlatformServices started", log);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ControlVaultCollector started", log);

            var ids = collector.GetDatatypeMetadata().Select(m => m.DatatypeId).ToList();
            Assert.Equal(2, ids.Count);
            Assert.Contains(new ControlVaultStaticData().Metadata.DatatypeId, ids);
            Assert.Contains(new ControlVaultFingerprintDynamicData().Metadata.DatatypeId, ids);
            foreach (var id in ids)
            {
                Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(id, ItemId.All, CancellationToken.None));
            }
        }
        finally
        {
            agent.StopThread();
        }
    }

    private sealed class Telemetry(List<ControlVaultTelemetryData> records) : IControlVaultTelemetry
    {
        public bool IsSupported() => true;

        public Cps.ControlVaultVendorName GetControlVaultVendorName() => Cps.ControlVaultVendorName.Broadcom;

        public string GetControlVaultFirmwareVersion() => "5.13.10.0";

        public void StartTelemetryLogs() { }

        public void StopTelemetryLogs() { }

        public (List<ControlVaultTelemetryData>, bool) ReadTelemetryData() => (records, true);
    }

    [Fact]
    public void TheRetrieverMapsEachFingerprintRecordToItsDatatypeAndDropsUnknownRecords()
    {
        using var process = new ProcessAgent();
        var at = DateTimeOffset.UtcNow;
        var retriever = new ControlVaultDataRetriever(Torritix.TechHub.Sdk.Common.Utilities.Logging.DtpLog.Create("CvTest"), new Telemetry([
            new(ControlVaultTelemetryRecordType.FingerprintEnroll, new FingerprintEnrollData { Timestamp = at, FingerprintSensorType = TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_SYNAPTICS, TemplateSize = 512, FingerCountDuringEnrollment = 8, EnrollStatus = TELEMETRY_FP_ENROLL_RESULT.TELEMETRY_FP_ENROLL_RESULT_SUCCESS }),
            new(ControlVaultTelemetryRecordType.AuthenticationResult, new Cps.FingerprintAuthenticationResult { Timestamp = at, FingerprintSensorType = TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_FPC, AuthenticationResult = TELEMETRY_FP_AUTH_RESULT.TELEMETRY_FP_AUTH_RESULT_NOT_MATCHED }),
            new(ControlVaultTelemetryRecordType.AuthenticationPerformance, new Cps.FingerprintAuthenticationPerformance { Timestamp = at, FingerprintSensorType = TELEMETRY_FP_TYPES.TELEMETRY_FP_TYPE_UNKNOWN, NoFingersMatched = 2, TimeToReadFinger = 30 }),
            new(ControlVaultTelemetryRecordType.Unknown, null),
        ]));

        var data = retriever.GetFingerprintDynamicData();

        Assert.Equal(3, data.Count);
        Assert.Equal(FingerprintSensorVendorName.Synaptics, data[0].FingerprintSensorVendor);
        Assert.True(data[0].FingerPrintEnrollment.EnrollmentSuccess);
        Assert.Equal(8u, data[0].FingerPrintEnrollment.NumberOfPlacements);
        Assert.Equal(FingerprintSensorVendorName.Fpc, data[1].FingerprintSensorVendor);
        Assert.Equal(AuthenticationResult.Unmatched, data[1].FingerprintAuthenticationResult.AuthenticationResult);
        Assert.Equal(FingerprintSensorVendorName.UnknownFingerprintVendor, data[2].FingerprintSensorVendor);
        Assert.Equal(TimeSpan.FromMilliseconds(30), data[2].FingerprintAuthenticationPerformance.TimeToReadFingerprint.ToTimeSpan());
        Assert.Equal(at, data[2].Timestamp.ToDateTimeOffset());

        Assert.Equal(Torritix.TechHub.Datatypes.ControlVaultVendorName.Broadcom, retriever.GetControlVaultStaticData().ControlVaultVendor);
    }

    private sealed class BroadcomApi(byte[] log) : IControlVaultTelemetryBroadcomApi
    {
        public bool Initialize() => true;

        public void Uninitialize() { }

        public bool GetControlVaultFirmwareVersion(int bufferSize, IntPtr buffer) => false;

        public bool ReadTelemetryData(IntPtr buffer, ref uint dataSize, ref byte bufferOverflow)
        {
            Marshal.Copy(log, 0, buffer, log.Length);
            dataSize = (uint)log.Length;
            return true;
        }

        public bool StartTelemetryLogs() => true;

        public bool StopTelemetryLogs() => true;
    }

    [Fact]
    public void TheBroadcomReadSkipsARecordDatedMonthZeroAndKeepsTheRecordsBeforeIt()
    {
        using var process = new ProcessAgent();
        // Two 16-byte authentication results (type 4), 2024-06-15 10:30 and then the same date with month 0.
        var log = new byte[32];
        foreach (var (offset, month) in new[] { (0, 6u), (16, 0u) })
        {
            log[offset] = 4;
            BitConverter.GetBytes(15u | month << 5 | 24u << 9 | 10u << 15 | 30u << 20).CopyTo(log, offset + 1);
        }

        var type = typeof(Torritix.TechHub.Plugins.CommonPlatformServices.CommonPlatformServices).Assembly.GetType("Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.ControlVaultTelemetryBroadcom")!;
        var telemetry = (IControlVaultTelemetry)Activator.CreateInstance(type, Torritix.TechHub.Sdk.Common.Utilities.Logging.DtpLog.Create("CvTest"))!;
        type.GetField("_cvTelemetry", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(telemetry, new BroadcomApi(log));
        type.GetField("_isSupported", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(telemetry, true);

        var (records, _) = telemetry.ReadTelemetryData();

        var record = Assert.Single(records);
        Assert.Equal(new DateTimeOffset(2024, 6, 15, 10, 30, 0, TimeSpan.Zero), record.GetData<Cps.FingerprintAuthenticationResult>().Timestamp);
    }
}
