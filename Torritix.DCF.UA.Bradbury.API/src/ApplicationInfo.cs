namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The client application that asks the update service for an operation.
    /// </summary>
    public class ApplicationInfo
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public bool IsInteractive { get; set; }
    }
}
