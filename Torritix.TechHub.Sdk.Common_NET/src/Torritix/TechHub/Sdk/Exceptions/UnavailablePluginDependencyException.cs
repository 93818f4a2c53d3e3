using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when a plugin that this plugin depends on cannot be resolved.
/// </summary>
[Serializable]
public class UnavailablePluginDependencyException : DtpException
{
    public UnavailablePluginDependencyException(string message) : base(message)
    {
    }

    public UnavailablePluginDependencyException(string message, Exception inner) : base(message, inner)
    {
    }
}
