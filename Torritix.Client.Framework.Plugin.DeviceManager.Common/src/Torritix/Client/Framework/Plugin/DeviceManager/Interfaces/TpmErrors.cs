namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The TPM step that failed, sent as the sub-error of a TpmOperationError.
    /// </summary>
    public enum TpmErrors : long
    {
        EndorsementKeyCreation = 1,
        StorageRootKeyCreation,
        PublicEkReadError,
        TempEkReadError,
        PublicSrkReadError,
        TempSrkReadError,
        BindingAuthSession,
        BindingAuthSessionPolicy,
        KeyCreation,
        KeyLoad,
        UnsealData,
        ModifyData,
        DictionaryAttackLockReset,
    }
}
