namespace Torritix.UnifiedAgent.Common
{
    /// <summary>
    /// What the agent does while Windows is still in its out-of-box experience.
    /// </summary>
    public enum OOBEAction
    {
        Ignore,
        Exit,
    }
}
