namespace Torritix.TechHub.Common.NonTransmissionReasons;

/// <summary>
/// Not attempted yet to do the transmission
/// </summary>
/// <remarks>
/// The process or thread responsible for the transmission didn't get to doing the transmission yet.
/// <br/>
/// This could be because the shared library itself hasn't called the code to do the transmission yet for example.
/// </remarks>
public class NotAttempted : NonTransmissionReason
{
    /// <inheritdoc/>
    public override string Description => "Not attempted yet to do the transmission";
}
