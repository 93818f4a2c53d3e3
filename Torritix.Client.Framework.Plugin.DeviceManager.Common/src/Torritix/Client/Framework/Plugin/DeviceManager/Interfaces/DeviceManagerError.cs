namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The category of a failed registration step.
    /// </summary>
    public enum DeviceManagerError
    {
        ClientArgumentsError,
        MissingServiceTag,
        MissingComponentError,
        ComponentNotWorkingError,
        FailedTpmConnection,
        TpmOperationError,
        CsrCreationError,
        ServerChallenge,
        DecryptChallenge,
        ServerRegistration,
        UnderlyingCommunicationError,
        LocalFileStorageError,
    }
}
