namespace Torritix.TechHub.Sdk.Common.PluginInterfaces
{
    /// <summary>
    /// Enum values for core plugin initialization state.
    /// </summary>
    public enum InitializationState
    {
        /// <summary>
        /// Zero is the default of an uninitialized field, so an unset state reads as Unknown rather
        /// than NotInitialized.
        /// </summary>
        Unknown = 0,
        NotInitialized,
        Initialized,

        Ready = Initialized
    }
}
