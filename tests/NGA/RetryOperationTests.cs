using NGA.Manager.Common;

namespace Torritix.Tests.NGA;

/// <summary>
/// 129: the retry by which the initialize preference plugin looks up a session's user SID.
/// </summary>
public class RetryOperationTests
{
    [Fact]
    public async Task NullResultsAndFailuresAreRetriedAndTheLastFailureIsThrown()
    {
        var calls = 0;
        Assert.Equal("S-1-5-21", await RetryOperation.Retry<uint, string>(1, _ => ++calls switch
        {
            1 => throw new InvalidOperationException("no session yet"),
            2 => null,
            _ => "S-1-5-21",
        }, TimeSpan.Zero));
        Assert.Equal(3, calls);

        calls = 0;
        await Assert.ThrowsAsync<InvalidOperationException>(() => RetryOperation.Retry<uint, string>(1, _ => { calls++; throw new InvalidOperationException(); }, TimeSpan.Zero, 2));
        Assert.Equal(3, calls);
    }
}
