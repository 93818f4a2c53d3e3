using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when a data manager fails; the cause, if any, is in InnerException.
/// </summary>
[Serializable]
public class DataManagerException : DtpException
{
}
