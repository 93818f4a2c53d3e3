using Torritix.DCF.UA.Bradbury.API.Interfaces;
using Torritix.DCF.UA.Bradbury.API.Models;
using Torritix.Tests.Framework;

namespace Torritix.Tests.Remote;

public class BradburyApiTests
{
    private static readonly string[] Wildcards = ["Torritix.DCF.UA.Bradbury.API.Plugin.dll", "Torritix.DTM.Client.Platinum.dll"];

    private static readonly ApplicationInfo App = new() { Name = "Tests", Version = "1.0" };

    [Fact]
    public async Task ThePluginScansTheCatalogAndAppliesItsPackagesReportingEachResult()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bradbury-" + Guid.NewGuid())).FullName;
        var installed = Path.Combine(folder, "installed.txt");
        Script(Path.Combine(folder, "ok.sh"), $"echo ok >> '{installed}'\nexit 0");
        Script(Path.Combine(folder, "fail.sh"), "exit 2");
        File.WriteAllText(Path.Combine(folder, "catalog.xml"), """
            <Catalog>
              <Package Name="Good" ReleaseId="R1" Installer="ok.sh" />
              <Package Name="Broken" ReleaseId="R2" Installer="fail.sh" />
            </Catalog>
            """);
        var catalog = new Uri(Path.Combine(folder, "catalog.xml"));

        var (agent, log) = AgentRunner.Run(Wildcards, adhoc: true);
        try
        {
            Assert.Contains("Plugin Torritix.DCF.UA.Bradbury.API.Plugin.BradburyAPIPlugin started", log);
            var api = agent.FindPluginByType<IBradburyAPIs>();
            var finals = new List<OperationProgressChangedEventArgs>();
            api.RaiseProgressChangedEvent += (_, e) => { if (e.IsFinalResponse) { finals.Add(e); } };

            await api.GetApplicableUpdatesDataAsync("scan", App, catalogLocation: catalog);
            var scan = Assert.Single(finals).ExtendedApplicableUpdatesData;
            Assert.Equal(["R1", "R2"], scan.PdkUpdates.Select(p => p.ReleaseId));

            await api.ApplyUpdatesAsync("apply", App, scan.PdkUpdates, catalogLocation: catalog);
            var apply = finals[1];
            Assert.Null(apply.ErrorInfo);
            Assert.Equal(["Success", "Failure"], apply.ExtendedUpdatesApplyResult.UpdateComponentApplyResultList.Select(r => r.Code));
            Assert.Single(File.ReadAllLines(installed));
            Assert.Equal(["Good"], await api.GetInstalledComponentListAsync("list", App));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AnApplyWithoutPackagesIsRefusedByItsPrecheckAsTheCallersFault()
    {
        var (agent, _) = AgentRunner.Run(Wildcards, adhoc: true);
        try
        {
            var api = agent.FindPluginByType<IBradburyAPIs>();
            var responses = new List<OperationProgressChangedEventArgs>();
            api.RaiseProgressChangedEvent += (_, e) => responses.Add(e);

            await api.ApplyUpdatesAsync("empty", App, []);

            var response = Assert.Single(responses);
            Assert.True(response.IsFinalResponse);
            Assert.Equal(typeof(ArgumentException).ToString(), response.ErrorInfo.Code);
            Assert.True(response.ErrorInfo.IsRecoverable);
        }
        finally
        {
            agent.StopThread();
        }
    }

    private static void Script(string path, string body)
    {
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
    }
}
