using System.Net;
using System.Security;
using NGA.Manager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Transmission;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.Tests.TechHubSdk.PluginInitializationTests;

namespace Torritix.Tests.Transmission;

/// <summary>
/// 077: the transmission manager plugin as the TechHub service's agent loads it, and its global network settings
/// (the proxy and the traffic that the consent allows) that it hands to the transmitters.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class TransmissionManagerTests
{
    private static readonly Uri Destination = new("https://intake.test/");

    [Fact]
    public void AgentLoadsTheTransmissionManagerAndKeepsItBackWithoutThePrivacyPlugin()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Transmission.TransmissionManager.dll"]);
        agent.StopThread();

        // The privacy plugin that it requires without dynamic resolving is not in the build.
        Assert.Contains($"Plugin Transmission Manager Plugin not created: the plugin {PluginInformation.Transmission.PrivacyPlugin.Id} that it requires is not loaded", log);
    }

    [Fact]
    public async Task UserProxyIsUsedKeptForTheNextStartAndResetToTheSystemProxy()
    {
        using var process = new ProcessAgent();
        var store = new PersistentStore(SilentLog.Create());
        store.Remove("UserDefinedProxySettings");

        using (var settings = await StartAsync(store, new Consent(true)))
        {
            var proxy = settings.WebProxy;
            settings.SaveAndUpdateProxySettings(new NetworkProxySettings("http://proxy.test", 3128, "domain", "user", Secret("pass word")));

            // The wrapper handed out before the change follows it.
            Assert.Equal(new Uri("http://proxy.test:3128/"), proxy.GetProxy(Destination));
            Assert.Equal(NetworkTrafficRules.All, settings.AllowedNetworkTraffic);
        }

        using (var settings = await StartAsync(store, new Consent(true)))
        {
            Assert.Equal(new Uri("http://proxy.test:3128/"), settings.WebProxy.GetProxy(Destination));
            var credential = settings.WebProxy.Credentials.GetCredential(Destination, "Basic");
            Assert.Equal(("user", "pass word", "domain"), (credential.UserName, credential.Password, credential.Domain));

            settings.ResetProxySettings();
            Assert.False(store.ContainsKey("UserDefinedProxySettings"));
            Assert.Equal(HttpClient.DefaultProxy.GetProxy(Destination), settings.WebProxy.GetProxy(Destination));
        }
    }

    [Fact]
    public async Task BadProxyHostsAndStoredValuesAreRefusedAndConsentThatFailsAllowsNoTraffic()
    {
        using var process = new ProcessAgent();
        var store = new PersistentStore(SilentLog.Create());
        store.SetValue("UserDefinedProxySettings", "{not json");

        using var settings = await StartAsync(store, new Consent(null));

        // A malformed stored value is purged and the system proxy is used.
        Assert.False(store.ContainsKey("UserDefinedProxySettings"));
        Assert.Equal(HttpClient.DefaultProxy.GetProxy(Destination), settings.WebProxy.GetProxy(Destination));
        Assert.Equal(NetworkTrafficRules.None, settings.AllowedNetworkTraffic);

        // A plain host takes the port given beside it.
        settings.SaveAndUpdateProxySettings(new NetworkProxySettings("proxy.test", 3128, null, null, null));
        Assert.Equal(new Uri("http://proxy.test:3128/"), settings.WebProxy.GetProxy(Destination));
        Assert.Throws<ArgumentException>(() => settings.SaveAndUpdateProxySettings(new NetworkProxySettings("http://proxy.test:8080", 3128, null, null, null)));

        // The refused settings are not stored, so the next start keeps the last good proxy.
        using (var restarted = await StartAsync(store, new Consent(null)))
        {
            Assert.Equal(new Uri("http://proxy.test:3128/"), restarted.WebProxy.GetProxy(Destination));
        }

        store.Remove("UserDefinedProxySettings");
    }

    private static async Task<GlobalNetworkSettings> StartAsync(IPersistentStore store, ITelemetryConsent consent)
    {
        var settings = new GlobalNetworkSettings(new NetworkHelper(), consent, store, SilentLog.Create(), Torritix.Client.Framework.Agent.AgentInstance.Current, new Torritix.TechHub.Sdk.Common.Utilities.Helpers.ConfigurationManager());
        await settings.InitializeAsync();
        return settings;
    }

    private static SecureString Secret(string text)
    {
        var secret = new SecureString();
        foreach (var c in text)
        {
            secret.AppendChar(c);
        }

        return secret;
    }

    /// <summary>
    /// The user's consent, or none that can be read (null).
    /// </summary>
    private sealed class Consent(bool? given) : ITelemetryConsent
    {
        public event EventHandler TelemetryConsentChanged { add { } remove { } }

        public Task<bool> GetTelemetryConsentAsync() =>
            given is { } value ? Task.FromResult(value) : throw new GetTelemetryConsentException("unreadable");

        public Task UpdateTelemetryConsentAsync(bool consent, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }
}
