/*
 * Pairs one fixed identifier string with its Guid value.
 */
using System;

namespace Torritix.TechHub.Metadata;

public static class AudioJackConnectivityAnalyzerInfo
{
    public const string Id = "{52607300-6379-4571-9df7-41047c4f2465}";
    /// <summary>
    /// Parsed once when the class initializes; the Guid constructor accepts the braced form.
    /// </summary>
    public static readonly Guid Guid = new (Id);
}
