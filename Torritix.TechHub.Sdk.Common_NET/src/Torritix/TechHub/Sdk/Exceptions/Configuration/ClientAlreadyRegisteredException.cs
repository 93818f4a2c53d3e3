using System;

namespace Torritix.TechHub.Sdk.Exceptions.Configuration;

/// <summary>
/// Raised when a client app or client callback is registered a second time.
/// </summary>
[Serializable]
public class ClientAlreadyRegisteredException : DtpException
{
}
