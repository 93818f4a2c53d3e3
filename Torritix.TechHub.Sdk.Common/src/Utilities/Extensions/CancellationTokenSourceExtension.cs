namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class CancellationTokenSourceExtension
{
    /// <summary>
    /// The caller owns the returned source. Disposing it releases its links to both tokens without
    /// cancelling them.
    /// </summary>
    public static CancellationTokenSource LinkToken(this CancellationTokenSource cts, CancellationToken ct)
    {
        //  Return a CancellationTokenSource that will cancel when either
        //  one of these CancellationTokens is cancelled.
        //
        return CancellationTokenSource.CreateLinkedTokenSource(cts.Token, ct);
    }
}
