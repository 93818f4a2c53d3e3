namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The LogSettings section of the application settings.
    /// </summary>
    public class LogSettings
    {
        /// <summary>
        /// Whether RPC connections log each message.
        /// </summary>
        public bool EnableRPCLogs { get; set; }
    }
}
