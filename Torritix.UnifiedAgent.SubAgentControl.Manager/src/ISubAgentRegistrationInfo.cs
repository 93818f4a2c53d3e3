/*
 * Read-only view of one registration's settings. IEquatable equality is what SubAgentRegistrations
 * uses to find, remove and de-duplicate entries. RegistrationKey is the registry path that
 * UpdateRegistration rereads.
 */
using System;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    internal interface ISubAgentRegistrationInfo: IEquatable<ISubAgentRegistrationInfo>
    {
        Guid RegistrationId { get; }

        string ExecutablePath { get; }

        ExecutionContext ExecutionContext { get; }

        StartupType StartupType { get; }

        StartupGroup StartupGroup { get; }

        RecoveryAction RecoveryAction { get; }

        int MaxRecoveryAttempts { get; }

        AllowedApiCommands AllowedApiCommands { get; }

        int DelayStartTimeInSeconds { get; }

        string RegistrationKey { get; }
    }
}
