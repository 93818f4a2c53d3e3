namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Whose protection a store's key gets: the user's, the local machine's, the user's with the TPM
    /// (and the machine as fallback), the TPM alone, or a hardware context.
    /// </summary>
    public enum SecurityContextType
    {
        User,
        Local,
        UserAlways,
        UserAlwaysNoTpm,
        HardwareOptional,
        HardwareRequired,
    }
}
