using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when the DTP data source is not connected yet.
/// </summary>
[Serializable]
public class DtpNotConnectedException : DtpException
{
}
