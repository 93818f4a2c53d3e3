namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// Which operation the service runs, and for whom.
    /// </summary>
    public class OperationInfo
    {
        public string Owner { get; set; }

        public string OperationCategory { get; set; }

        public string OperationId { get; set; }

        public string OperationName { get; set; }
    }
}
