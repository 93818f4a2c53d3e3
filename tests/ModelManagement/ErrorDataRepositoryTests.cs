using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Utilities.Repository;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;

namespace Torritix.Tests.ModelManagement;

/// <summary>
/// 120: the telemetry plugin's error queue (its heartbeat flushes it). A repeated error is merged into one entry whose
/// count adds up, reading flushes the queue, and without a key the errors of every plugin come newest first. The queue
/// is one file of the machine, which the telemetry plugin of the agent tests also opens: the two run one after another.
/// </summary>
[Collection("ModelManagement")]
public class ErrorDataRepositoryTests
{
    [Fact]
    public void ARepeatedErrorIsCountedOnceAndReadingFlushesTheQueue()
    {
        var directory = Path.Combine(Path.GetTempPath(), "mmf-errors-" + Guid.NewGuid());
        var repository = new ErrorDataJsonRepository(new Log(new LogFile(directory, "tests", LogFile.RolloverScheme.UniqueFile), "Errors"));
        repository.GetErrorDataAndFlushAll(null);
        var noon = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        ErrorData Error(string code, string description, int count, DateTime last) =>
            new() { Type = "Model", Source = "loader", Code = code, Description = description, Version = "1.0", Count = count, LastTime = last };

        repository.PushErrorData("a", Error("E1", "Load failed", 1, noon));
        repository.PushErrorData("a", Error("E1", "LOAD FAILED", 2, noon.AddHours(1)));
        repository.PushErrorData("b", Error("E2", "Timeout", 1, noon.AddHours(2)));

        var errors = repository.GetErrorDataAndFlushAll(null).ToList();

        Assert.Equal([("E2", 1), ("E1", 3)], errors.Select(e => (e.Code, e.Count)));
        Assert.Equal(noon.AddHours(1), errors[1].LastTime);
        Assert.Empty(repository.GetErrorDataAndFlushAll(null));
    }
}
