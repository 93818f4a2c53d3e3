using NGA.Manager.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.NGA;

/// <summary>
/// 080: the telemetry consent plugin and the consent policy plugin, which the TechHub service loads beside the
/// preferences plugin (130) and the secure storage that keeps the preferences.
/// </summary>
public class TelemetryConsentPluginTests
{
    private static readonly string[] Plugins =
        ["NGA.TelemetryConsentPlugin.dll", "NGA.PreferencesPlugin.dll", "Torritix.Client.Framework.Plugin.SecureStorage.dll"];

    [Fact]
    public async Task ConsentThatTheStorageCannotKeepReadsAsAConsentErrorAndIsNotAnnounced()
    {
        var (agent, log) = AgentRunner.Run(Plugins);
        try
        {
            Assert.Contains("Plugin NGA.TelemetryConsentPlugin.TelemetryConsentPlugin started", log);
            Assert.Contains("Plugin NGA.TelemetryConsentPlugin.UnifiedTelemetryConsentPolicyPlugin started", log);
            var consent = agent.FindPluginByType<ITelemetryConsent>();
            var changes = 0;
            consent.TelemetryConsentChanged += (_, _) => changes++;

            // The secure storage refuses every call on this machine (its database can't be secured): the callers
            // catch GetTelemetryConsentException and send nothing.
            var e = await Assert.ThrowsAsync<GetTelemetryConsentException>(consent.GetTelemetryConsentAsync);
            Assert.IsType<PreferenceExistException>(e.InnerException);
            await Assert.ThrowsAsync<SetPreferenceException>(() => consent.UpdateTelemetryConsentAsync(true));
            Assert.Equal(0, changes);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
