namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// The kinds of transmission configuration; ConfigType of a request numbers them from 1.
    /// </summary>
    public enum TransmissionConfigType
    {
        EndpointConfig = 1,
        OrchestrationConfig = 2,
        SerializationConfig = 3
    }
}
