namespace Torritix.UnifiedAgent.Common.UaPipe.Messages
{
    /// <summary>
    /// The recovery that the service asks for when it fails.
    /// </summary>
    public enum FailureAction
    {
        None,
        Restart,
        RebootNow,
    }
}
