using System;

namespace Torritix.TechHub.Sdk.Exceptions.DataManager;

/// <summary>
/// Raised when a table exists with another schema or version than the one requested.
/// </summary>
[Serializable]
public class SchemaMismatchException : DtpException
{
    public SchemaMismatchException(string message) : base(message)
    {
    }
}
