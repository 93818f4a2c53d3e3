using Torritix.Tests.Programs;

namespace Torritix.Tests.Remote;

public class CoreServicesClientTests
{
    private static readonly string Logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "CoreServices.Client", "Logs");

    [Fact]
    public void ClientStartsAndRefusesEveryUnsignedAssemblyBesideIt()
    {
        Directory.CreateDirectory(Logs);
        var before = Directory.GetFiles(Logs).ToDictionary(f => f, f => new FileInfo(f).Length);
        using var client = new ProgramRunner("Torritix.CoreServices.Client", "Torritix.CoreServices.Client");

        var log = "";
        for (var until = DateTime.UtcNow.AddSeconds(30); !log.Contains("Agent started") && DateTime.UtcNow < until; Thread.Sleep(200))
        {
            log = string.Concat(Directory.GetFiles(Logs).Select(f => Tail(f, before.GetValueOrDefault(f))));
        }

        Assert.Contains("Agent CoreServices.Client", log);
        Assert.Contains("Plugin assembly Torritix.CoreServices.Client.dll refused: no valid signature", log);
        Assert.Contains("Agent started", log);
        client.Terminate();
    }

    private static string Tail(string file, long offset)
    {
        using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        stream.Position = Math.Min(offset, stream.Length);
        return new StreamReader(stream).ReadToEnd();
    }
}
