using System.Collections.Concurrent;
using System.ServiceProcess;
using NGA.Common.Helpers;
using NGA.InitializePreferencePlugin;
using NGA.Manager.Interfaces;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.Tests.Framework;

namespace Torritix.Tests.NGA;

/// <summary>
/// 078: at a user's session change the initialize preference plugin stores the telemetry choice of the
/// out-of-box experience's telemetry files as the user's telemetry preference, unless the user has one.
/// </summary>
public class InitializePreferencePluginTests
{
    private static readonly Guid TelemetryId = new("E458696A-82E3-4904-9391-784483F0B17E");

    /// <summary>The preferences plugin, as far as the plugin's calls go (its secure storage can't keep them here).</summary>
    private sealed class Preferences : IPreference
    {
        public readonly ConcurrentDictionary<(string, Guid), string> Stored = new();
        public readonly ConcurrentQueue<string> Asked = new();

        public Task<string> GetUserPreferenceAsync(string userSid, Guid preferenceId) => Task.FromResult(Stored[(userSid, preferenceId)]);
        public Task SetUserPreferenceAsync(string userSid, Guid preferenceId, string preferenceData) => Task.FromResult(Stored[(userSid, preferenceId)] = preferenceData);
        public Task<bool> UserPreferenceExistAsync(string userSid, Guid preferenceId)
        {
            Asked.Enqueue(userSid);
            return Task.FromResult(Stored.ContainsKey((userSid, preferenceId)));
        }

        public Task<string> GetSystemPreferenceAsync(Guid preferenceId) => throw new NotSupportedException();
        public Task SetSystemPreferenceAsync(Guid preferenceId, string preferenceData) => throw new NotSupportedException();
        public Task<bool> SystemPreferenceExistAsync(Guid preferenceId) => throw new NotSupportedException();
    }

    private sealed class Parameters(ILog log, IPreference preferences) : IInitializePreferencePluginParameters
    {
        public ILog Log => log;
        public Func<uint, string> GetSidForSessionIdFunc => session => "S-1-5-21-" + session;
        public Func<IPreference> GetPreferencePluginFunc => () => preferences;
        public Func<INotificationPreference> GetNotificationPreferencePluginFunc => () => null;
        public Func<INotificationProtocolURI> GetNotificationProtocolPluginFunc => () => null;
    }

    [Fact]
    public void TheTelemetryFilesChoiceBecomesTheUsersPreferenceOnlyWhereTheUserHasNone()
    {
        Directory.CreateDirectory(TelemetryFileTracker.DefaultFolder);
        var file = Path.Combine(TelemetryFileTracker.DefaultFolder, $"tests-{Guid.NewGuid()}.json");
        File.WriteAllText(file, """{ "TelemetryConsent": true }""");
        var (agent, _) = AgentRunner.Run(["NoPlugins.dll"]);
        var preferences = new Preferences();
        preferences.Stored[("S-1-5-21-3", TelemetryId)] = "kept";
        using var plugin = new InitializePreferencePlugin(agent, new Parameters(agent.CreateLogger("IniPrfTests", typeof(InitializePreferencePluginTests)), preferences));
        try
        {
            plugin.OnStartPlugin();
            agent.RaiseEvent(new SessionChangeEventArgs(new SessionChangeDescription(SessionChangeReason.SessionLogon, 2)));
            agent.RaiseEvent(new SessionChangeEventArgs(new SessionChangeDescription(SessionChangeReason.SessionLogon, 3)));

            Assert.True(SpinWait.SpinUntil(() => preferences.Stored.ContainsKey(("S-1-5-21-2", TelemetryId)) && preferences.Asked.Contains("S-1-5-21-3"), TimeSpan.FromSeconds(10)));
            Assert.Equal("""{"CustomerExperienceImprovement":true}""", preferences.Stored[("S-1-5-21-2", TelemetryId)]);
            Assert.Equal("kept", preferences.Stored[("S-1-5-21-3", TelemetryId)]);
        }
        finally
        {
            File.Delete(file);
            agent.StopThread();
        }
    }
}
