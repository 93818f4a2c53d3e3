using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.UpdateTelemetry.Proxy;

namespace Torritix.Tests.UpdateTelemetry;

/// <summary>
/// A proxy change goes to the local agent as a ProxyChanged notification built from the cached
/// settings. The constructor reads the user's settings from the registry, which this machine
/// lacks, so the cache is filled by hand.
/// </summary>
[Collection("ServiceStateMonitor")]
public class ProxyTelemetryNotificationTests
{
    private static ProxyTelemetryNotification Cached(bool useDefaultProxy, string server, int? port)
    {
        var cached = (ProxyTelemetryNotification)RuntimeHelpers.GetUninitializedObject(typeof(ProxyTelemetryNotification));
        cached.UseDefaultProxy = useDefaultProxy;
        cached.Server = server;
        cached.Port = port;
        cached.UseAuthentication = true;
        cached.UserName = "user";
        cached.EncryptedCredential = "sealed";
        return cached;
    }

    [Fact]
    public void ACustomProxyIsSentWithItsAddressAndCredential()
    {
        using var notifications = new MonitorNotifications(ServiceStateMonitor.SSMNotificationTypes.ProxyChanged);

        Cached(false, "proxy.corp", 3128).ProxyTelemetryChanged();

        var sent = JObject.Parse(Assert.Single(notifications.Payloads));
        Assert.Equal((int)ProxyAction.Set, (int)sent["Action"]);
        Assert.Equal("http://proxy.corp:3128/", (string)sent["Address"]);
        Assert.Equal("user", (string)sent["UserName"]);
        Assert.Equal("sealed", (string)sent["Credential"]);
    }

    [Fact]
    public void TheDefaultProxyIsSentWithoutAddressAndAnUnusableServerIsNotSent()
    {
        using var notifications = new MonitorNotifications(ServiceStateMonitor.SSMNotificationTypes.ProxyChanged);

        Cached(true, "proxy.corp", 3128).ProxyTelemetryChanged();
        var sent = JObject.Parse(Assert.Single(notifications.Payloads));
        Assert.Equal((int)ProxyAction.Reset, (int)sent["Action"]);
        Assert.Equal(JTokenType.Null, sent["Address"].Type);

        Cached(false, "", 3128).ProxyTelemetryChanged();
        Cached(false, "proxy.corp", 70000).ProxyTelemetryChanged();
        Assert.Single(notifications.Payloads);
    }
}
