namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// A component that registers with the update service to be told of its own updates.
    /// </summary>
    public class SelfUpdateClient
    {
        public string ComponentId { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }
    }
}
