using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    /// <summary>
    /// Used for sending the client registration notification of the current state.
    /// </summary>
    public class AppRegistrationStateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the AppId.
        /// </summary>
        public ClientAppId      AppId   { get; init; }
        public string           AppName { get; init; }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="appId">Value to use for <see cref="AppId"/> property. Must not be null.</param>
        /// <param name="appName">Value to use for <see cref="AppName"/> property. Must not be empty.</param>
        [JsonConstructor]
        public AppRegistrationStateEventArgs(ClientAppId appId, string appName)
        {
            // Marked JsonConstructor, so Newtonsoft deserialization also runs these checks and a
            // null id or blank name fails to deserialize.
            if (appId == null)
            {
                throw new System.ArgumentException(nameof(appId));
            }
        
            if (string.IsNullOrWhiteSpace(appName))
            {
                throw new System.ArgumentException(nameof(appName));
            }

            // The init setters still let an object initializer replace either value after these
            // checks.
            AppId   = appId;
            AppName = appName;
        }
    }
}
