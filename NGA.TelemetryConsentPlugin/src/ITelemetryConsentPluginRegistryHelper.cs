namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// Helper service to retrieve and update telemetry consent values in the registry
    /// </summary>
    internal interface ITelemetryConsentPluginRegistryHelper : IDisposable
    {
        /// <summary>
        /// Invoked when a change is detected in either the ConsentConfirmed or ConsentOverride registry values
        /// </summary>
        event EventHandler RegistryChangeDetected;

        /// <summary>
        /// Retrieves the ConsentConfirmed value from the registry
        /// </summary>
        /// <returns><see langword="true"/> when the ConsentConfirmed value is <see langword="true"/>; anything else returns <see langword="false"/></returns>
        bool GetConsentConfirmedRegistry();

        /// <summary>
        /// Retrieves the ConsentOverride value from the registry
        /// </summary>
        /// <returns>an <see langword="int"/> value or <see langword="null"/></returns>
        int? GetConsentOverrideRegistry();

        /// <summary>
        /// Updates the telemetry consent registry value
        /// </summary>
        /// <param name="value"><see langword="true"/> is enabled, <see langword="false"/> is disabled</param>
        void UpdateTelemetryConsentRegistry(bool value);

        /// <summary>
        /// Deletes the value for the specified key path
        /// </summary>
        /// <param name="subKeyPath">registry subkey</param>
        /// <param name="element">registry name</param>
        void RemoveRegistryKey(string subKeyPath, string element);

        /// <summary>
        /// Creates a registry watcher on a subkey path
        /// </summary>
        /// <param name="subKeyPath">registry subkey</param>
        void CreateRegistryWatcher(string subKeyPath);
    }
}
