namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// Why an operation failed, and whether the caller may try again.
    /// </summary>
    public class ErrorInfo
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public bool IsRecoverable { get; set; }
    }
}
