namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission
{
    /// <summary>
    /// Whether an intake took the upload, and whether its answer asks for a configuration refresh.
    /// </summary>
    public class IntakeResult
    {
        public bool IsSuccess { get; set; }
        public bool ForceConfigRefresh { get; set; }
    }
}
