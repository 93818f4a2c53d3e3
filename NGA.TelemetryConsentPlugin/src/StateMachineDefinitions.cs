/*
 * Defines the state and trigger names for the telemetry consent plugin's state machine as two
 * nested enums. The enums fix only the names and their implicit integer values.
 */
namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// Definitions of State Machine's states and triggers.
    /// </summary>
    internal static class StateMachineDefinitions
    {
        /// <summary>
        /// None is declared first, so its underlying value is 0 and it is the value of an
        /// uninitialized field of this type.
        /// </summary>
        public enum TelemetryConsentPluginStates
        {
            None,
            Start,
            CheckRequiredPlugins,
            WaitForRequiredPlugin,
            EvaluateTelemetryConsent,
            EvaluatePreferencesPluginAvailability,
            WaitForSubAgentControlPluginAvailability,
            WaitForPreferencesPluginAvailably,
            EvaluateConsentConfirmedRegistryValue,
            ParseOOBEFiles,
            UpdateTelemetryConsent,
            EvaluateOverrideConsentRegistryValue,
            UpdateTelemetryConsentOverride,
            ListenForOverrideConsentRegistryValueChanged,
            PreferencePluginNotRunning,
            Stop
        }

        /// <summary>
        /// Members are numbered implicitly from 0 in declaration order, so inserting one shifts the
        /// value of every member after it. This matters if values are stored or compared as
        /// numbers.
        /// </summary>
        public enum Triggers
        {
            None,
            Start,
            GoToCheckRequiredPlugins,
            GoToRunning,
            GoToNotRunning,
            GoToWaitingForRequiredPlugin,
            GoToCheckPreferencesPluginAvailablity,
            GoToSubAgentControlPluginNotAvailable,
            GoToMissingPreferencesPlugin,
            GoToEvaluateConsentConfirmedRegistryValue,
            GoToParseOOBEFiles,
            GoToUpdateTelemetryConsent,
            GoToEvaluateOverrideConsentRegistryValue,
            GoToUpdateTelemetryConsentFromOverrideValue,
            GoToListenForOverrideConsentRegistryChanges,
            GoToStop
        }
    }
}
