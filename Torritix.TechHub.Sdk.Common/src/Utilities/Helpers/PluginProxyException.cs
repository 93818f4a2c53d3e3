using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Custom exception issued when a plugin proxy call timeout is reached.
/// </summary>
[Serializable]
public class PluginProxyException : DtpException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PluginProxyException"/> class.
    /// </summary>
    public PluginProxyException() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PluginProxyException"/> class.
    /// </summary>
    /// <param name="message">The text message.</param>
    public PluginProxyException(string message) : base(message) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PluginProxyException"/> class.
    /// </summary>
    /// <param name="message">The text message.</param>
    /// <param name="innerException">The inner exception.</param>
    public PluginProxyException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PluginProxyException"/> class.
    /// </summary>
    /// <param name="inner">The inner exception.</param>
    public PluginProxyException(Exception inner) : base(inner.Message, inner) { }
#pragma warning disable SYSLIB0051
    /// <summary>
    /// Initializes a new instance of the <see cref="PluginProxyException"/> class.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The streaming context.</param>
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", DiagnosticId = "SYSLIB0051", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
    protected PluginProxyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
#pragma warning restore SYSLIB0051
}
