namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The hardware that may protect a store's key: none, or the TPM.
    /// </summary>
    public enum HardwareSecurityType
    {
        None,
        Tpm,
    }
}
