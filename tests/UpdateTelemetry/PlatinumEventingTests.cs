using Newtonsoft.Json.Linq;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.UpdateTelemetry.Platinum;
using Torritix.Stubs.Platinum;

namespace Torritix.Tests.UpdateTelemetry;

/// <summary>
/// The update service's lifecycle events go to the local agent through the state monitor, each as
/// a DTP telemetry notification, and to the external telemetry service where the user consented.
/// </summary>
[Collection("ServiceStateMonitor")]
public class PlatinumEventingTests
{
    [Fact]
    public void AnEventGoesToTheLocalAgentWithItsData()
    {
        using var notifications = new MonitorNotifications(ServiceStateMonitor.SSMNotificationTypes.DTP_TELEMETRY_EVENT);
        using var eventing = new PlatinumEventing("Update", "5.1", Path.GetTempPath());

        eventing.SendDownloadCompletedEvent("bios.exe", "abc123", "R-9", "https://downloads.example/bios.exe");

        var sent = JObject.Parse(Assert.Single(notifications.Payloads));
        Assert.Equal("DownloadCompleted", (string)sent["EventTag"]);
        Assert.Equal("bios.exe", (string)sent["EventInfo"]["FileName"]);
        Assert.Equal("abc123", (string)sent["EventInfo"]["FileHash"]);
        Assert.Equal("5.1", (string)sent["EventInfo"]["AppVersion"]);
        Assert.False((bool)sent["IsRequired"]);
    }

    [Fact]
    public void HeartbeatsAreRequiredAndUnknownEventsAreNotSent()
    {
        using var notifications = new MonitorNotifications(ServiceStateMonitor.SSMNotificationTypes.DTP_TELEMETRY_EVENT);
        using var eventing = new PlatinumEventing("Update", "5.1", Path.GetTempPath());

        eventing.SendTelemetryEvent("not an event");
        eventing.SendTelemetryEvent(null);
        Assert.Empty(notifications.Payloads);

        eventing.SendTelemetryEvent(new Torritix.Obviria.UpdateTelemetry.Telemetry.ApplicationHeartbeat { AppName = "Update" });
        Assert.True((bool)JObject.Parse(Assert.Single(notifications.Payloads))["IsRequired"]);
    }

    [Fact]
    public void OnlyConsentedEventsAndPingsGoToTheTelemetryService()
    {
        using var server = new TelemetryServer();
        Environment.SetEnvironmentVariable(TelemetryServer.AddressSetting, server.BaseAddress);
        try
        {
            var folder = Path.Combine(Path.GetTempPath(), "p09c-telemetry");
            using (var withoutConsent = new PlatinumEventing("Update", "5.1", folder))
            {
                withoutConsent.SendRingIdAssignedEvent("ring-1");
                Assert.Empty(server.Events);
                withoutConsent.SendApplicationHeartbeat();
            }
            using (var withConsent = new PlatinumEventing("Update", "5.1", folder, userConsent: true))
            {
                withConsent.SendRingIdAssignedEvent("ring-7");
            }

            Assert.Equal(new[] { "ApplicationHeartbeat", "RingIdAssigned" }, server.Events.Select(e => (string)JObject.Parse(e)["eventTag"]));
            Assert.Equal("ring-7", (string)JObject.Parse(server.Events[1])["data"]["RingId"]);
        }
        finally
        {
            Environment.SetEnvironmentVariable(TelemetryServer.AddressSetting, null);
        }
    }
}
