using System;

using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Exceptions.Configuration;

/// <summary>
/// Raised when a request names a client app that is not registered.
/// </summary>
[Serializable]
public class ClientNotRegisteredException : DtpException
{
    public ClientNotRegisteredException(string message) : base(message)
    {
    }

    public ClientNotRegisteredException(ClientAppId clientAppId) : base($"ClientAppId {clientAppId} is not registered.")
    {
    }
}
