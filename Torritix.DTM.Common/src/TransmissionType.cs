namespace Torritix.DTM.Common
{
    /// <summary>
    /// How a DTM transmission travels; the telemetry request handler sends its events as the schema
    /// version of their transmission configuration. The value is new: it matches the schema version (1)
    /// that the other DTM transmissions send.
    /// </summary>
    public enum TransmissionType
    {
        SimpleNetworkQueue = 1,
    }
}
