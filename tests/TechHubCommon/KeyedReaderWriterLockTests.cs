using Torritix.TechHub.Common;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// 031: the per-key reader/writer lock by which the collection manager guards each datatype's state.
/// </summary>
public class KeyedReaderWriterLockTests
{
    private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);
    private static readonly CancellationToken None = CancellationToken.None;

    [Fact]
    public async Task WriterWaitsForTheReadersOfItsKeyOnlyAndOnlyAnUpgradeableReaderUpgrades()
    {
        using var locks = new KeyedReaderWriterLock<string>(["battery"], null);
        var reader = await locks.AcquireReaderAsync("battery", None);
        var upgradeable = await locks.AcquireUpgradeableReaderAsync("battery", None);

        // Another key, listed or not, is not held up.
        using (await locks.AcquireWriterAsync("thermal", None).AsTask().WaitAsync(Patience))
        {
        }

        var writer = locks.AcquireWriterAsync("battery", None).AsTask();
        await Task.Delay(100);
        Assert.False(writer.IsCompleted);

        Assert.False(reader.IsUpgradeable());
        await Assert.ThrowsAsync<InvalidOperationException>(() => reader.UpgradeAsync(None).AsTask());
        reader.Dispose();
        upgradeable.Dispose();
        var written = await writer.WaitAsync(Patience);
        var waitingReader = locks.AcquireReaderAsync("battery", None).AsTask();
        await Task.Delay(100);
        Assert.False(waitingReader.IsCompleted);
        written.Dispose();
        (await waitingReader.WaitAsync(Patience)).Dispose();

        // An upgraded reader holds the key as a writer until it is released, and is released once.
        var upgraded = await locks.AcquireUpgradeableReaderAsync("battery", None);
        Assert.True(upgraded.IsUpgradeable());
        await upgraded.UpgradeAsync(None).AsTask().WaitAsync(Patience);
        waitingReader = locks.AcquireReaderAsync("battery", None).AsTask();
        await Task.Delay(100);
        Assert.False(waitingReader.IsCompleted);
        upgraded.Dispose();
        upgraded.Dispose();
        (await waitingReader.WaitAsync(Patience)).Dispose();
        Assert.Throws<ObjectDisposedException>(() => upgraded.IsUpgradeable());
        await Assert.ThrowsAsync<ObjectDisposedException>(() => upgraded.UpgradeAsync(None).AsTask());
    }
}
