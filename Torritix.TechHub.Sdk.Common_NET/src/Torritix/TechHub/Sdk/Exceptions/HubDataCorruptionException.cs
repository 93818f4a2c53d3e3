using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when data read back from the hub store is corrupt; the message names the component,
/// the operation and the offending value.
/// </summary>
[Serializable]
public class HubDataCorruptionException : DtpException
{
    public HubDataCorruptionException(string component, string operation, object data)
        : base($"{component}: {operation} found corrupt hub data: {data}")
    {
    }
}
