namespace Torritix.UnifiedAgent.Common.UaPipe.Messages
{
    /// <summary>
    /// What the agent does during the machine's quiet period.
    /// </summary>
    public enum QuietPeriodAction
    {
        Ignore,
        BlockPluginsIgnoreServiceExecution,
    }
}
