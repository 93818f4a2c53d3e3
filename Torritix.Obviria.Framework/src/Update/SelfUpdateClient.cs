namespace Torritix.Obviria.Update
{
    /// <summary>
    /// A component that the update service tells of its own updates.
    /// </summary>
    public class SelfUpdateClient
    {
        public string ComponentId { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }
    }
}
