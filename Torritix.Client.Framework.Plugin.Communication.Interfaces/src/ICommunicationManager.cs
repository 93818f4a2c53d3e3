using System;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Describes the communication manager for dealing with service communication providers.
    /// </summary>
    public interface ICommunicationManager
    {
        /// <summary>
        /// Gets the current service protocol type (REST/SOAP).
        /// </summary>
        ServiceProtocol Protocol { get; }

        /// <summary>
        /// Gets or sets the server information.
        /// </summary>
        IServerInfo ServerInfo { get; set; }

        /// <summary>
        /// Registers a communication provider for the specified type.
        /// </summary>
        /// <param name="type">Communication provider to add.</param>
        /// <returns>Returns True if operation succeeded.</returns>
        bool AddServiceProvider(Type type);

        /// <summary>
        /// Retrieves the service provider of the specified type.
        /// </summary>
        /// <param name="type">Communication provider type.</param>
        /// <returns>Desired communication provider if any were found.</returns>
        ICommunicationProvider GetServiceProvider(Type type);
    }
}
