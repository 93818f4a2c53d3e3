namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The client application that asked for an update operation.
    /// </summary>
    public class ApplicationInfo
    {
        public ApplicationInfo()
        {
        }

        public ApplicationInfo(string name, string version, bool isInteractive)
        {
            Name = name;
            Version = version;
            IsInteractive = isInteractive;
        }

        public string Name { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Whether a user runs the application, rather than a service.
        /// </summary>
        public bool IsInteractive { get; set; }
    }
}
