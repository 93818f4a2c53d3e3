namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Describes the server information (used as a best practice to decouple all server information into its own concrete class).  
    /// </summary>
    public interface IServerInfo
    {
        /// <summary>
        /// Gets or sets the server URL.
        /// </summary>
        string ServerUrl { get; set; }

    }
}
