using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

namespace Torritix.TechHub.Common.Utilities.Helpers;

/// <summary>
/// Represents a delegate for callback on profile activate request.
/// </summary>
public delegate Task ConfigurationProfileActivateCallback(IConfigurationProfile profile, CancellationToken ct);

/// <summary>
/// Represents a delegate for callback on profile disable request.
/// </summary>
public delegate Task ConfigurationProfileDisableCallback(IConfigurationProfile profile, CancellationToken ct);
