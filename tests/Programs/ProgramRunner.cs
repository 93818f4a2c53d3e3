using System.Diagnostics;

namespace Torritix.Tests.Programs;

/// <summary>
/// Starts a program of the build as its README does, and reads the agent log that it writes.
/// </summary>
internal sealed class ProgramRunner : IDisposable
{
    private readonly Process _process;

    public ProgramRunner(string partFolder, string assemblyName, IDictionary<string, string> environment = null)
    {
        var configuration = AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";
        var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
        var dll = Path.Combine(root, partFolder, "bin", configuration, "net10.0", assemblyName + ".dll");
        var start = new ProcessStartInfo("dotnet", $"\"{dll}\"") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var (name, value) in environment ?? new Dictionary<string, string>())
        {
            start.Environment[name] = value;
        }

        _process = Process.Start(start)!;
    }

    public int Id => _process.Id;

    /// <summary>
    /// Waits until the log file of this process, named with its id under the log directory, holds the text.
    /// </summary>
    public string WaitForLog(string logDirectory, string text, TimeSpan timeout)
    {
        var until = DateTime.UtcNow + timeout;
        var content = "";
        while (DateTime.UtcNow < until)
        {
            var file = Directory.Exists(logDirectory)
                ? Directory.GetFiles(logDirectory, $"*_{_process.Id}.log").FirstOrDefault()
                : null;
            content = file == null ? "" : File.ReadAllText(file);
            if (content.Contains(text))
            {
                return content;
            }

            Thread.Sleep(200);
        }

        return content;
    }

    public void Terminate()
    {
        Process.Start("kill", $"-TERM {_process.Id}")!.WaitForExit();
        _process.WaitForExit(20000);
    }

    public void Dispose()
    {
        if (!_process.HasExited)
        {
            _process.Kill(true);
        }

        _process.Dispose();
    }
}
