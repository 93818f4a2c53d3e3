/*
 * Exception for finding more than one lifecycle management object, or a conflicting mix of them,
 * for one registration Guid. Every public constructor stores that Guid in RegistrationId, so
 * handlers can tell which registration failed.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal class MultipleSubAgentLifeCycleManagementException : Exception
    {
        public Guid RegistrationId { get; private set; }

        public MultipleSubAgentLifeCycleManagementException(Guid registrationId) :
            base($"Multiple unexpected Lifecycle Management objects were found for \"{registrationId}\"")
        {
            RegistrationId = registrationId;
        }

        public MultipleSubAgentLifeCycleManagementException(Guid registrationId, string message) : base(message)
        {
            RegistrationId = registrationId;
        }

        public MultipleSubAgentLifeCycleManagementException(Guid registrationId, string message, Exception innerException) : base(message, innerException)
        {
            RegistrationId = registrationId;
        }

        /// <summary>
        /// Being private, the parameterless constructor cannot be used by callers, so every
        /// instance they create carries a registration Guid.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private MultipleSubAgentLifeCycleManagementException() { }
    }
}
