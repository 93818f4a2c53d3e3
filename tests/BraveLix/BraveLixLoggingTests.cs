using Microsoft.Extensions.Logging;
using Torritix.Client.Framework.Common;
using Torritix.MMF.BraveLix.Logging;

namespace Torritix.Tests.BraveLix;

/// <summary>
/// 013 (Torritix.MMF.BraveLix.Logging): the logger provider that writes the server's log messages into the agent's log.
/// </summary>
public class BraveLixLoggingTests
{
    [Fact]
    public void LevelsMapToTheAgentLogAndTraceIsDropped()
    {
        var logFile = new LogFile(Path.Combine(Path.GetTempPath(), "bravelix-log-" + Guid.NewGuid()), "BraveLix", LogFile.RolloverScheme.UniqueFile);
        using var provider = new DCFCommonLoggerProvider(new Log(logFile, "BraveLixPlugin"));
        var logger = provider.CreateLogger("Server");

        logger.LogCritical("port taken");
        logger.LogWarning("slow model");
        logger.LogInformation("request {Path}", "/v1/models");
        logger.LogTrace("not written");

        var lines = File.ReadAllLines(logFile.CurrentPath).Select(l => l.Substring(l.IndexOf(']') + 2)).ToArray();
        Assert.Equal(["FATAL BraveLixPlugin: port taken", "WARNING BraveLixPlugin: slow model", "INFO BraveLixPlugin: request /v1/models"], lines);
    }
}
