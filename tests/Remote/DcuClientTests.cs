using System.Diagnostics;

namespace Torritix.Tests.Remote;

public class DcuClientTests
{
    [Fact]
    public void ClientInstallsTheOfferedApplicationPackagesAndFailsWhenOneFails()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dcu-" + Guid.NewGuid())).FullName;
        var installed = Path.Combine(folder, "installed.txt");
        Script(Path.Combine(folder, "ok.sh"), $"echo \"$0\" >> '{installed}'\nexit 0");
        Script(Path.Combine(folder, "fail.sh"), "exit 3");
        File.WriteAllText(Path.Combine(folder, "catalog.xml"), """
            <Catalog>
              <Package Name="SytaNix Application Tools" Installer="ok.sh" />
              <Package Name="sytanix application broken" Installer="fail.sh" />
              <Package Name="Other Driver" Installer="ok.sh" />
            </Catalog>
            """);

        var configuration = AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";
        var dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "DCUClient", "bin", configuration, "net10.0", "DCUClient.dll"));
        var start = new ProcessStartInfo("dotnet", $"\"{dll}\"") { RedirectStandardOutput = true };
        start.Environment["TORRITIX_UPDATE_CATALOG"] = Path.Combine(folder, "catalog.xml");
        using var client = Process.Start(start)!;
        var output = client.StandardOutput.ReadToEnd();
        client.WaitForExit(60000);

        Assert.Contains("Total number of applicable packages=3", output);
        Assert.Contains("Downloading and Installing packages:2", output);
        Assert.Contains("Sucessfully installed packageSytaNix Application Tools", output);
        Assert.Contains("Failed to install packagesytanix application broken", output);
        Assert.Single(File.ReadAllLines(installed));
        Assert.Equal(255, client.ExitCode);
    }

    [Fact]
    public void ClientFailsWhenTheUpdateServiceCannotBeReached()
    {
        var configuration = AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";
        var dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "DCUClient", "bin", configuration, "net10.0", "DCUClient.dll"));
        var start = new ProcessStartInfo("dotnet", $"\"{dll}\"") { RedirectStandardOutput = true };
        start.Environment.Remove("TORRITIX_UPDATE_CATALOG");
        using var client = Process.Start(start)!;
        client.StandardOutput.ReadToEnd();
        client.WaitForExit(60000);

        Assert.Equal(255, client.ExitCode);
    }

    private static void Script(string path, string body)
    {
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
    }
}
