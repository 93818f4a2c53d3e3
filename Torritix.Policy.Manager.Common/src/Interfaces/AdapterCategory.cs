namespace Torritix.Policy.Manager.Interfaces
{
    /// <summary>
    /// The layer of a policy adapter's configuration. Adapters are ordered by category, lowest first, and a
    /// later layer's value wins on reads: the remote policy adapters over the global (group policy) one.
    /// </summary>
    public enum AdapterCategory
    {
        Global,
        PolicyAdapter,
    }
}
