using Torritix.Obviria.InterruptOperations;

namespace Torritix.Tests.UpdateTelemetry;

/// <summary>
/// The interrupted operations live in the update service's registry settings; where they cannot be
/// cleared, no operation is safe to start or resume any more.
/// </summary>
public class InterruptedOperationsTests
{
    [Fact]
    public void AFailedClearStopsEveryResume()
    {
        var operations = new InterruptedOperations();

        // No registry here: the write fails and the failure reaches the caller.
        Assert.ThrowsAny<Exception>(() => operations.RemoveAllInterruptedOperations());

        Assert.False(InterruptedOperations.IsSafeToStart);
        Assert.False(operations.CheckForAnyInterruptedOperation());
        Assert.Equal(InterruptedOperationsTypes.NoOperation, operations.GetFirstInterruptedOperation().Operation);
    }
}
