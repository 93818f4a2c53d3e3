using System;

namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses
{
    /// <summary>
    /// Enumeration of the flags that describe the support available to a plugin
    /// </summary>
    [Flags]
    public enum SupportFlags
    {
        /// <summary>
        /// Flag values are distinct bits so they can be combined, for example Streaming |
        /// Registration equals 3.
        /// </summary>
        None = 0,

        Streaming = 1 << 0,

        Registration = 1 << 1,

        /// <summary>
        /// Client registration for a data manager that keeps its data under a retention policy:
        /// the same as Registration.
        /// </summary>
        RetentionPolicySupport = Registration,

        /// <summary>
        /// A data manager that hands its stored data out to the subscribers of its datatypes:
        /// the same as Streaming.
        /// </summary>
        LoadData = Streaming,

        /// <summary>
        /// A data manager that stores data for the client applications registered with it:
        /// the same as Registration.
        /// </summary>
        StoreData = Registration,
        /// <summary>
        /// A data manager that cleans up its data periodically. The base class reads no such bit: every data
        /// manager runs its periodic cleanup once initialized.
        /// </summary>
        PeriodicCleanup = 1 << 2
    }
}
