namespace Torritix.Obviria.InterruptOperations
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Torritix.Obviria.Update;
     
    /// <summary>
    /// The data class is used to store the interrupted details in registry
    /// </summary>
    [Serializable]
    [DataContract(Name = "InterruptedOperationsInfo")]
    public class InterruptedOperationsInfo
    {
        /// <summary>
        /// information about which operation got interrupted
        /// </summary>
        [DataMember(Name = "Operation")]
        public InterruptedOperationsTypes Operation { get; set; }

        /// <summary>
        /// Did operation got stopped abruptly or did it not even get a chance to start
        /// </summary>
        [DataMember(Name = "Type")]
        public InterruptionTypes Type { get; set; }

        /// <summary>
        /// List of updates that were interrupted in a Download or Apply operation
        /// </summary>
        [DataMember(Name = "InterruptedUpdates")]
        public List<TorritixUpdatePackageInfo> InterruptedUpdates { get; set; }

        /// <summary>
        /// Path or URL of the catalog file in Download and Apply Operations
        /// </summary>
        [DataMember(Name = "CatalogSource")]
        public string CatalogSource { get; set; }

        /// <summary>
        /// Details of updates scheduled with notifications for Apply operation
        /// </summary>
        [DataMember(Name = "ApplicationInfo")]
        public ApplicationInfo ApplicationInfo { get; set; }

        /// <summary>
        /// Type of user request which was suspended
        /// </summary>
        [DataMember(Name = "SuspendedRequestType")]
        public SuspendedRequestType SuspendedRequestType { get; set; }
    }

    /// <summary>
    /// Type of Interrupted Operation
    /// </summary>
    [Serializable]
    [DataContract(Name = "InterruptedOperationsTypes")]
    public enum InterruptedOperationsTypes
    {
        /// <summary>
        /// Default type to be used when there is not interruption
        /// </summary>
        [EnumMember(Value = "NoOperation")]
        NoOperation = -1,

        /// <summary>
        /// Interruption for AutoUpdate operation
        /// </summary>
        [EnumMember(Value = "AutoUpdate")]
        AutoUpdate, 

        /// <summary>
        ///  Interruption for RemindMeLater operation
        /// </summary>
        [EnumMember(Value = "RemindMeLater")]
        RemindMeLater,

        /// <summary>
        /// Interruption for DeferAutoUpdate operation
        /// </summary>
        [EnumMember(Value = "DeferAutoUpdate")]
        DeferAutoUpdate,

        /// <summary>
        /// Interruption for ManualUpdate operation
        /// </summary>
        [EnumMember(Value = "ManualUpdate")]
        ManualUpdate,

        /// <summary>
        /// Suspended either Download, Apply Or Scan due to User Activity.
        /// </summary>
        [EnumMember(Value = "SuspendedUpdateDueToUserActivity")]
        SuspendedUpdateDueToUserActivity
    }

    /// <summary>
    /// Type of interruption.
    /// </summary>
    [Serializable]
    [DataContract(Name = "InterruptionTypes")]
    public enum InterruptionTypes
    {
        /// Operation could not be performed as the configuration and catalog services are not up and running
        /// This is the default type. This value should be used when adding an operation to the list as part of policy changes
        /// When user starts the service the operation is performed.
        [EnumMember(Value = "ServiceNotReady")]
        ServiceNotReady = 0,

        ///<summary>
        /// Operation was interrupted with the service was restarted or stopped. Typing it as crashed just to avoid confusing reader.
        /// Doesn't matter if operation is stopped with an exception or restarted.
        /// When the service is started after a crash or restart we restart the operation automatically
        /// </summary>
        [EnumMember(Value = "ServiceRestartedOrCrashed")]
        ServiceRestartedOrCrashed
    }

    /// <summary>
    /// Type of user request which was suspended.
    /// </summary>
    [DataContract(Name = "SuspendedRequestType")]
    public enum SuspendedRequestType
    {
        /// <summary>
        /// Default Value to make sure that if some is interrupted we can perform current operation and resume the older ones.
        /// </summary>
        [EnumMember(Value = "None")]
        None,

        /// <summary>
        /// Suspended Scan Request
        /// </summary>
        [EnumMember(Value = "Scan")]
        Scan,

        /// <summary>
        /// Suspended Download Request
        /// </summary>
        [EnumMember(Value = "Download")]
        Download,

        /// <summary>
        /// Suspended Apply Request
        /// </summary>
        [EnumMember(Value = "Apply")]
        Apply
    }
}
