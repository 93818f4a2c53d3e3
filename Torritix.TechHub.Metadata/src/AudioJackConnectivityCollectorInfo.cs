/*
 * Pairs another fixed identifier string with its Guid value.
 */
using System;

namespace Torritix.TechHub.Metadata;

public static class AudioJackConnectivityCollectorInfo
{
    public const string Id = "{81770cf2-963c-4b3c-99c8-de36595e48ea}";
    /// <summary>
    /// Parsed from Id once when the class initializes, so both forms match.
    /// </summary>
    public static readonly Guid Guid = new (Id);
}
