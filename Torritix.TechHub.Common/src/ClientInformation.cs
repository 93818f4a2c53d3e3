using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common;

/// <summary>
/// The client application that asks for a transmission: its id, name and version.
/// </summary>
public record ClientInformation(ClientAppId ClientAppId, string ApplicationName, string ApplicationVersion);
