namespace Torritix.TechHub.Common
{
    /// <summary>
    /// The kind of reason for a failed transmission
    /// </summary>
    public enum NonTransmissionReasonKind
    {
        /// <summary>
        /// User consented to 'no data transmission'
        /// </summary>
        NoTelemetryConsent,

        /// <summary>
        /// Did not find any data to transmit
        /// </summary>
        NoUploadableData,

        /// <summary>
        /// Internal Torritix Transmission Protocol error occured
        /// </summary>
        /// <remarks>
        /// Transmission never made it to the point of sending any uploadable data, because it failed during serialization or deserialization of the JSON format for example.
        /// <br/>
        /// An example could be when GetAllItems encounters an exception while deserializing the JSON data, which could happen if the JSON data is corrupted.
        /// </remarks>
        DtpInternalError,

        /// <summary>
        /// Not attempted yet to do the transmission
        /// </summary>
        /// <remarks>
        /// The process or thread responsible for the transmission didn't get to doing the transmission yet.  This could be because the shared library itself hasn't called the code to
        /// do the transmission yet for example.
        /// </remarks>
        NotAttempted,

        /// <summary>
        /// Orchestrator catch up Nightly report is not available yet
        /// </summary>
        NightlyReportNotAvailable,

        /// <summary>
        /// The schedule's transmission is not carried out by this path.
        /// </summary>
        NotImplemented,

        /// <summary>
        /// The transmission was attempted and failed.
        /// </summary>
        TransmissionFailed
    }
}
