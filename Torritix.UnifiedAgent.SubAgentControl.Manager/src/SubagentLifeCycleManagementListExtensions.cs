/*
 * Looks up SubAgentLifecycleManagement entries in an immutable list by registration Guid and
 * enforces uniqueness rules, throwing MultipleSubAgentLifeCycleManagementException on conflicts.
 * FindSubAgentByGuid prefers the single LocalSystem entry, then the CurrentUser entry in the
 * active user session, and otherwise returns null. FindAllSubAgentsByGuid returns all CurrentUser
 * entries, provided no session holds two of them.
 */
using Platform = Torritix.Client.Framework.Common.Platform;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.SubAgentControl.Common;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal static class SubagentLifeCycleManagementListExtensions
    {
        /// <summary>
        /// Examples: one LocalSystem and one CurrentUser entry for the same Guid throw, and so do
        /// two LocalSystem entries. With no LocalSystem entry and a single CurrentUser entry in
        /// session 2 while session 3 is active, the result is null.
        /// </summary>
        public static SubAgentLifecycleManagement FindSubAgentByGuid(this ImmutableList<SubAgentLifecycleManagement> managedSALMs, Guid agentId, ILog log = null)
        {
            var agentSubAgentLifeCycleManagements = managedSALMs.Where(sa => sa.RegistrationInfo.RegistrationId == agentId);
            var localSystemRegistrations = agentSubAgentLifeCycleManagements
                .Where(salm => salm.RegistrationInfo.ExecutionContext == ExecutionContext.LocalSystem);
            var currentUserRegistrations = agentSubAgentLifeCycleManagements
                .Where(salm => salm.RegistrationInfo.ExecutionContext == ExecutionContext.CurrentUser);

            if (localSystemRegistrations.Any() && currentUserRegistrations.Any())
            {
                throw new MultipleSubAgentLifeCycleManagementException(agentId);
            }

            if (localSystemRegistrations.Any())
            {
                if (localSystemRegistrations.Count() != 1)
                {
                    throw new MultipleSubAgentLifeCycleManagementException(agentId, $"More than one {nameof(SubAgentLifecycleManagement)} were found for \"{agentId}\" in Session 0.");
                }

                return localSystemRegistrations.First();
            }

            // Only CurrentUser entries whose SessionId equals the active user session count;
            // entries in other sessions are ignored rather than treated as conflicts. The active
            // session id is queried once for each entry.
            var sessionRegistrations = currentUserRegistrations
                .ToList()
                .FindAll(sa => sa.RegistrationInfo.RegistrationId == agentId && sa.SessionId == Platform.Instance.GetActiveUserSessionId());

            if (sessionRegistrations.Any())
            {
                if (sessionRegistrations.Count != 1)
                {
                    throw new MultipleSubAgentLifeCycleManagementException(agentId, $"More than one {nameof(SubAgentLifecycleManagement)} were found for \"{agentId}\" in Session 0.");
                }

                return sessionRegistrations.First();
            }

            return null;
        }

        public static List<SubAgentLifecycleManagement> FindAllSubAgentsByGuid(this ImmutableList<SubAgentLifecycleManagement> managedSALMs, Guid agentId, ILog log = null)
        {

            var agentSubAgentLifeCycleManagements = managedSALMs.Where(sa => sa.RegistrationInfo.RegistrationId == agentId);

            var userRegistrationWithLifecycleManagementList = agentSubAgentLifeCycleManagements
                .Where(salm => salm.RegistrationInfo.ExecutionContext == ExecutionContext.CurrentUser);

            // True when every session holds exactly one instance.
            var hasOneRegistrationPerSession = userRegistrationWithLifecycleManagementList
                .GroupBy(s => s.SessionId)
                .All(g => g.Count() == 1); ;


            // With no CurrentUser entries, All over an empty set is true, so an empty list is
            // returned rather than an exception. Example: sessions 1 and 2 with one entry each
            // return both entries, while two entries in session 1 throw. LocalSystem entries are
            // never part of the result.
            if (hasOneRegistrationPerSession)
            {
                return userRegistrationWithLifecycleManagementList
                    .Where(salm => salm.RegistrationInfo.ExecutionContext == ExecutionContext.CurrentUser).ToList();
            }


            throw new MultipleSubAgentLifeCycleManagementException(agentId, "Cannot have more than one subagent management in same session.");
        }
    }
}
