namespace Torritix.Obviria.InterruptOperations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torritix.Obviria.Logger;
    using Torritix.Obviria.ServiceShell.Configuration;
    using Torritix.Obviria.Update;
    using Newtonsoft.Json;

    /// <summary>
    /// The class is used to store the interrupted registry in registry.
    /// </summary>
    public class InterruptedOperations
    {
        /// <summary>
        /// SE051612 - Enum value for an empty list
        /// Registry key value UpdateSchedulerInterruptedOperations will be set to this value if no interrupted operations are present.
        /// When UpdateSchedulerInterruptedOperations registry key value is an empty string instead of list, it causes issue with servicing.
        /// Issue is fixed but can't reproduce the scenario so can't confirm that the issue is fixed. This is to be safe and hard coding an empty list
        /// instead of using registry key value. This property will be a back up in case the issue is seen again.
        /// </summary>
        private readonly string EmptyList = "[]";

        /// <summary>
        /// Logger instance to record informational, warning and error messages.
        /// </summary>
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(InterruptedOperations));

        /// <summary>
        /// Object for operating on this class, such as locking.
        /// </summary>
        private static readonly object _interruptedOperationLock = new object();

        /// <summary>
        /// Gets a value indicating whether it is safe to start the operation or not.
        /// This flag is being set to FALSE when operation could not clear InterruptedOperation registry key properly. Since we could not update the InterruptedOperation list it is not safe
        /// to perform any more operations.
        /// </summary>
        public static bool IsSafeToStart { get; private set; } = true;

        /// <summary>
        /// Gets List of Interrupted Operations stored.
        /// </summary>
        private static List<InterruptedOperationsInfo> InterruptedOperationsList
        {
            get
            {
                try
                {
                    lock (_interruptedOperationLock)
                    {
                        // Every access reads and deserializes the stored JSON again, so callers
                        // always get a fresh list and changes to it are not saved until it is
                        // serialized back.
                        var interruptedOperationsList = ServiceCfg.UpdateScheduler.InterruptedOperations;
                        if (String.IsNullOrEmpty(interruptedOperationsList))
                        {
                            // Both a missing value and the empty string written by the remove
                            // methods read as an empty list.
                            return new List<InterruptedOperationsInfo>();
                        }

                        // Malformed JSON throws here; the exception is logged and rethrown rather
                        // than treated as an empty list.
                        return JsonConvert.DeserializeObject<List<InterruptedOperationsInfo>>(interruptedOperationsList);
                    }
                }
                catch (Exception ex)
                {
                    _Logger.Error(ex.ToString(), ex);
                    throw;
                }

            }

        }

        /// <summary>
        /// The method returns the first operation in the interrupted list.
        /// Customer can perform only one operation at a time. Even though the list can have multiple entries of interrupted operation we need to resume the first operation.
        /// </summary>
        /// <returns> InterruptedOperationsInfo object wil the details about the operation  </returns>
        // Appending NoOperation in the return just to ensure that we do not return without adding any value. It can't be null. 
        public InterruptedOperationsInfo GetFirstInterruptedOperation()
        {
            lock(_interruptedOperationLock)
            {
                if (IsSafeToStart && InterruptedOperationsList.Count > 0)
                {
                    // The getter re-reads and re-parses the stored JSON on every access, so the
                    // Count check and this call each parse separately; the lock is re-entrant for
                    // this thread, which keeps both reads consistent with each other.
                    return InterruptedOperationsList.FirstOrDefault();
                }

                // Callers never get null from this method: when no entry exists, or IsSafeToStart
                // is false, a NoOperation marker is returned instead.
                return new InterruptedOperationsInfo { Operation = InterruptedOperationsTypes.NoOperation };
            }
        }

        /// <summary>
        /// The method adds the passed interrupted operation to the interrupted List.
        /// </summary>
        /// <param name="interruptedOperation">Type of interrupted operation</param>
        /// <param name="interruptionType">Type of interruption that happened for passed operation</param>
        /// <param name="interruptedUpdates">List of updates that were interrupted in a Download or Apply operation</param>
        /// <param name="catalogSource">Path or URL of the catalog file in Download and Apply Operations</param>
        /// <param name="applicationInfo">Details of updates scheduled with notifications for Apply operation</param>
        /// <param name="suspendedRequestType">Type of user request which was suspended</param>
        /// <returns> Boolean indicating whether the value was added successfully or not. </returns>   
        public bool AddInterruptedOperation(InterruptedOperationsTypes interruptedOperation, InterruptionTypes interruptionType, List<TorritixUpdatePackageInfo> interruptedUpdates = null,
            string catalogSource = null, ApplicationInfo applicationInfo = null, SuspendedRequestType suspendedRequestType = SuspendedRequestType.None)
        {
            // An operation is keyed by the pair of Operation and SuspendedRequestType, so at most
            // one entry per pair is added through this method; a repeat call only refreshes the
            // existing entry and returns false.
            if (CheckIfOperationIsInterrupted(interruptedOperation, suspendedRequestType))
            {
                if (interruptedUpdates == null)
                {
                    // With no update list passed, the stored InterruptedUpdates are kept, because
                    // UpdateInterruptionType only overwrites fields that are supplied.
                    UpdateInterruptionType(interruptedOperation, interruptionType, interruptedUpdates, catalogSource, suspendedRequestType);

                } // Normally this code block won't be executed unless multiple Download or apply operations are performed before current interrupted download or apply operations is resumed.
                else if (!String.IsNullOrEmpty(catalogSource))
                {
                    UpdateInterruptionType(interruptedOperation, interruptionType, interruptedUpdates, catalogSource, suspendedRequestType);
                }
                else
                {
                    // Passing an empty catalog source here leaves the stored CatalogSource
                    // unchanged, since UpdateInterruptionType ignores null or empty values.
                    // ApplicationInfo is never refreshed on this path.
                    UpdateInterruptionType(interruptedOperation, interruptionType, interruptedUpdates, string.Empty, suspendedRequestType);
                }
                return false;
            }

            try
            {
                lock (_interruptedOperationLock)
                {
                    // The read, change and write below all happen inside one lock so two writers
                    // cannot each load the old list and overwrite each other's entry.
                    var interruptedOperationsList = InterruptedOperationsList;

                    interruptedOperationsList.Add(new InterruptedOperationsInfo
                    {
                        Operation = interruptedOperation,
                        Type = interruptionType,
                        InterruptedUpdates = interruptedUpdates,
                        CatalogSource = catalogSource,
                        ApplicationInfo = applicationInfo,
                        SuspendedRequestType = suspendedRequestType
                    });
                    // The whole list is written back, so the stored value always holds every
                    // entry, not just the new one.
                    ServiceCfg.UpdateScheduler.InterruptedOperations = JsonConvert.SerializeObject(interruptedOperationsList);
                    _Logger.Info(String.Format("Adding Operation: {0}, InterruptedType: {1}, RequestType: {2} to InterruptedOperations list. It will be removed once the operation is successfully completed", interruptedOperation, interruptionType,suspendedRequestType)); ;
                }

                return true;
            }
            catch (Exception ex)
            {
                _Logger.Error(ex.ToString(), ex);
                throw;
            }

        }

        /// <summary>
        /// The method checks if passed interrupted operation exists in InterruptedOperation registry key value
        /// </summary>
        /// <param name="interruptedOperation">Type of interrupted operation </param>
        /// <param name="suspendedRequestType">Type of user request which was suspended</param>
        /// <returns> Boolean Indicating if passed interrupted operation is found in InterruptedOperation registry key  </returns>
        public bool CheckIfOperationIsInterrupted(InterruptedOperationsTypes interruptedOperation, SuspendedRequestType suspendedRequestType = SuspendedRequestType.None)
        {
            lock (_interruptedOperationLock)
            {
                // Matching needs both fields to agree: an AutoUpdate entry with
                // SuspendedRequestType None does not match an AutoUpdate query for Download.
                return InterruptedOperationsList.Any(op => (op.Operation == interruptedOperation) && (op.SuspendedRequestType == suspendedRequestType));
            }
        }

        /// <summary>
        /// The method updates the interruption type in InterruptedOperation registry key value
        /// </summary>
        /// <param name="interruptedOperation">Type of interrupted operation </param>
        /// <param name="interruption">Interruption Type </param>
        /// <param name="suspendedRequestType">Type of user request which was suspended</param>
        /// <returns> Boolean Indicating if passed interrupted operation is found in InterruptedOperation registry key and Interruption type is updated properly  </returns>
        public bool UpdateInterruptionType(InterruptedOperationsTypes interruptedOperation, InterruptionTypes interruption, 
            List<TorritixUpdatePackageInfo> interruptedUpdates = null, string catalogSource = null, SuspendedRequestType suspendedRequestType = SuspendedRequestType.None)
        {
            lock (_interruptedOperationLock)
            {
                var interruptedOperationsList = InterruptedOperationsList;
                // Only the first matching entry is changed; the add path keeps the pair unique, so
                // a second match is not expected.
                var interruptionInfo = interruptedOperationsList.FirstOrDefault(op => (op.Operation == interruptedOperation) && (op.SuspendedRequestType == suspendedRequestType));

                if (interruptionInfo == null)
                {
                    // Returns false without writing anything when no entry matches, so this method
                    // never creates an entry.
                    return false;
                }

                // Kept before the overwrite so the log line can show the old and new interruption
                // type.
                var originalInterruption = interruptionInfo.Type;

                interruptionInfo.Type = interruption;
                // A null update list means "leave as is"; an empty list still replaces the stored
                // one.
                if(interruptedUpdates != null)
                {
                    interruptionInfo.InterruptedUpdates = interruptedUpdates;
                }
                 
                // Null or empty catalog sources never clear a stored value.
                if (!string.IsNullOrEmpty(catalogSource))
                {
                    interruptionInfo.CatalogSource = catalogSource;
                }

                ServiceCfg.UpdateScheduler.InterruptedOperations = JsonConvert.SerializeObject(interruptedOperationsList);
                _Logger.Info(String.Format("Updating registry Operation: {0}, Type: {1} to  Operation: {2}, Type: {3}",
                    interruptedOperation, originalInterruption, interruptedOperation, interruptionInfo.Type));

                return true;
            }
        }

        /// <summary>
        /// The method checks if InterruptedOperation registry key has any interrupted operations listed
        /// </summary>
        public bool CheckForAnyInterruptedOperation()
        {
            lock (_interruptedOperationLock)
            {
                // When IsSafeToStart is false this reports no pending work even if entries are
                // stored, so nothing is resumed from a list that may be stale.
                return (IsSafeToStart && InterruptedOperationsList.Any());
            }
        }

        /// <summary>
        /// The method removes all the operations listed in InterruptedOperation registry key  
        /// This is required to be called when customer selects DeferAutoUpdate option in later stage. Not required to list all interrupted operations
        /// </summary>
        public bool RemoveAllInterruptedOperations()
        {
            try
            {
                lock (_interruptedOperationLock)
                {
                    // Clearing writes an empty string, which the getter reads back as an empty
                    // list.
                    ServiceCfg.UpdateScheduler.InterruptedOperations = String.Empty;
                }

                return true;
            }
            catch (Exception ex)
            {
                _Logger.Error(ex.ToString(), ex);
                // IsSafeToStart flag is used by other operations to when to perform any operations. If we could not clear the registry key it is not safe to perform any more operations.
                IsSafeToStart = false;
                throw;
            }
        }

        /// <summary>
        /// The method removes the passed operation from InterruptedOperations registry
        /// </summary>
        /// <param name="interruptedOperation"> Type of Operation to be deleted</param>
        /// <param name="SuspendedRequestType"> Type of user request which was suspended</param>
        /// <returns> Boolean Indicating whether the operation is deleted successfully 
        ///           False is returned when the operation is not found in the InterruptedOperation registry key </returns>
        public bool RemoveInterruptedOperation(InterruptedOperationsTypes interruptedOperation, SuspendedRequestType SuspendedRequestType = SuspendedRequestType.None)
        {
            try
            {
                lock (_interruptedOperationLock)
                {
                    var interruptedOperationsList = InterruptedOperationsList;

                    // The check before RemoveAll lets a missing entry return false with a warning,
                    // leaving the stored value untouched.
                    if (!interruptedOperationsList.Any(op => (op.Operation == interruptedOperation) && (op.SuspendedRequestType == SuspendedRequestType)))
                    {
                        _Logger.Warn(String.Format("Operation = {0}, RequestType: {1} does not exist in InterruptedOperations registry key.", interruptedOperation, SuspendedRequestType));
                        return false;
                    }

                    // RemoveAll drops every entry with the same pair, in case duplicates were
                    // stored.
                    interruptedOperationsList.RemoveAll(op => (op.Operation == interruptedOperation) && (op.SuspendedRequestType == SuspendedRequestType));
                    string updatedJson = JsonConvert.SerializeObject(interruptedOperationsList);
                    // A list that became empty serializes to "[]", which is stored as an empty
                    // string so the value matches the one RemoveAllInterruptedOperations writes;
                    // the getter treats both forms as an empty list.
                    ServiceCfg.UpdateScheduler.InterruptedOperations = updatedJson != EmptyList ? updatedJson : "";
                }
                _Logger.Info(String.Format("Operation: {0}, RequestType: {1} is deleted from InterruptedOperations registry key", interruptedOperation, SuspendedRequestType));
                return true;
            }
            catch (Exception ex)
            {
                _Logger.Error(ex.ToString(), ex);
                // IsSafeToStart flag is used by other operations to when to perform any operations. If we could not clear the registry key it is not safe to perform any more operations.
                IsSafeToStart = false;
                throw;
            }
        }

        /// <summary>
        /// The method returns operation info corresponding to the passed operation from InterruptedOperations registry
        /// </summary>
        /// <param name="interruptedOperation"> Type of Operation which infor is needed for</param>
        /// <param name="suspendedRequestType"> Type of user request which was suspended</param> 
        /// <returns>  InterruptedOperationsInfo object with required details</returns>
        public InterruptedOperationsInfo GetSpecificInterruptedOperation(InterruptedOperationsTypes interruptedOperation, SuspendedRequestType suspendedRequestType = SuspendedRequestType.None)
        {
            lock (_interruptedOperationLock)
            {
                // Returns null when nothing matches, unlike GetFirstInterruptedOperation, which
                // returns a NoOperation marker; this one also ignores IsSafeToStart.
                return InterruptedOperationsList.FirstOrDefault(op => (op.Operation == interruptedOperation) && (op.SuspendedRequestType == suspendedRequestType));
            }
        }
    }
}
