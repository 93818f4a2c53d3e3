namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Enumerates the workflow action priorities.
    /// </summary>
    public enum ActionPriority
    {
        /// <summary>
        /// A normal priority, meaning actions are handled on a first-in-first-out
        /// basis and there is no guarantee of timely execution.
        /// </summary>
        /// <remarks>
        /// This is the lowest possible priority.
        /// </remarks>
        Normal = 1,

        /// <summary>
        /// A high priority, meaning actions are given preference over actions of
        /// normal priority.
        /// </summary>
        High = 2,

        /// <summary>
        /// Reserved for future use.  <para />
        /// Currently this is the same as <see cref="High"/>.
        /// </summary>
        Realtime = 3,
    }
}
