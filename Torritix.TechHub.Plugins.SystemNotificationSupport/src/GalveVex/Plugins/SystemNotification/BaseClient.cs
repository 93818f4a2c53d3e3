/*
 * Tracks one subscriber's activation against a per-event-type record that several subscribers may
 * share. It counts activated subscribers so that the first one activates the provider and the
 * provider is deactivated when the count drops back to zero. Activate and Deactivate both lock on
 * EventTypeData, so it must be assigned before either is called. The per-instance IsActivated flag
 * makes a repeated Activate or Deactivate do nothing.
 */
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using System;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    internal class BaseClient
    {
        /// <summary>
        /// index key to the eventTypeHandler
        /// </summary>
        public string Key;

        #region internal members

        /// <summary>
        /// Derived classes assign this; EventListener points it at its queueing method.
        /// </summary>
        internal Action<object> TakeEvent;

        /// <summary>
        /// A fresh Guid for each instance, handed to the provider's per-user activation and
        /// deactivation hooks.
        /// </summary>
        internal readonly Guid UserId;

        internal readonly object[] UserArguments;

        internal EventTypeAssociatedData EventTypeData;

        internal bool IsActivated;

        #endregion internal members


        #region internal methods
        protected readonly IDtpLog _log;

        protected BaseClient(string key, object[] args, IDtpLog log)
        {
            (UserId, UserArguments, Key, _log) = (Guid.NewGuid(), args, key, log);
        }

        public void Activate()
        {
            lock (EventTypeData)
            {
                if (IsActivated)
                {
                    return;
                }

                // A positive count means another subscriber already activated the provider, so
                // only the first subscriber calls EventTypeData.Activate.
                var isActivated = EventTypeData.ActivatedUserCount > 0;

                if (!isActivated)
                {
                    try
                    {
                        EventTypeData.Activate();
                        isActivated = true;
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, $"failed to activate event provider for {EventTypeData.EventType.Name}");
                    }
                }

                // If provider activation threw, this subscriber stays inactive and the count is
                // left unchanged, so a later Activate tries again.
                if (isActivated)
                {
                    IsActivated = true;

                    // The count is raised before the user hook runs, so a failing OnUserActivation
                    // is logged while the subscriber still counts as active.
                    EventTypeData.ActivatedUserCount++;

                    try
                    {
                        EventTypeData.Provider.OnUserActivation(UserId, UserArguments);
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, $"failed to activate user {Key}");
                    }
                }

            }
        }

        public void Deactivate()
        {
            lock (EventTypeData)
            {
                if (!IsActivated)
                {
                    return;
                }

                IsActivated = false;

                // The count is lowered first so the zero check below already excludes this
                // subscriber; for example, a count of 1 becomes 0 and the provider is deactivated.
                EventTypeData.ActivatedUserCount--;

                try
                {
                    EventTypeData.Provider.OnUserDeactivation(UserId, UserArguments);
                }
                catch (Exception e)
                {
                    _log.Error(e, $"failed to deactivate user {Key}");
                }

                if (EventTypeData.ActivatedUserCount == 0)
                {
                    try
                    {
                        EventTypeData.Deactivate();
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, $"failed to deactivate event provider for {EventTypeData.EventType.Name}");
                    }

                    // This is logged even when EventTypeData.Deactivate threw.
                    _log.Info($"event provider for {EventTypeData.EventType.Name} is deactivated");
                }
            }
        }
        #endregion internal methods
    }
}
