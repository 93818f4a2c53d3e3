namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    /// <summary>
    /// Where an upload failed: on this machine (Local), in reaching the network (Client), or at
    /// the service (Network).
    /// </summary>
    public enum TransmissionErrorType
    {
        NoError,
        Local,
        Client,
        Network
    }
}
