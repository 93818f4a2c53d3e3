using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when a plugin is called before it, or a plugin it depends on, is initialized.
/// </summary>
[Serializable]
public class PluginNotReadyException : DtpException
{
    public PluginNotReadyException(string message) : base(message)
    {
    }
}
