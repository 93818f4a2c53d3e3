using System.Text;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Extensions.Configuration;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Implements methods from the Client Communication Configuration Request Protocol.
/// <remarks>
/// In charge of client communication configuration
/// </remarks>
/// </summary>
public class ConfigurationRequestHandlerHelper : DebugExProperty
{
    /// <summary>
    /// One builder per application. Access to the dictionary is guarded by locking on it.
    /// </summary>
    private readonly Dictionary<ClientAppId, IConfigurationBuilder> _configurationBuilders = new();

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="log"></param>
    public ConfigurationRequestHandlerHelper(IDtpLog log) : base(log) { }

    private IConfigurationBuilder GetBuilder(ClientAppId appId)
    {
        // A builder is created on first use, so reading an application that never had a
        // configuration added gives an empty configuration.
        lock (_configurationBuilders)
        {
            if (_configurationBuilders.GetValueOrDefault(appId) is not { } builder)
            {
                builder = new ConfigurationBuilder();
                _configurationBuilders[appId] = builder;
            }

            return builder;
        }
    }

    /// <summary>
    /// Retrieve the current configuration for the application with the specified <see cref="ClientAppId"/>.
    /// </summary>
    /// <param name="appId">Identifier of the application</param>
    /// <returns>An <see cref="IConfiguration"/> instance</returns>
    public async ValueTask<IConfiguration> GetConfigurationAsync(ClientAppId appId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId);

        // A fresh configuration is built on each call from every source added so far.
        return await ValueTask.FromResult(GetBuilder(appId).Build()).ConfigureAwait(false);
    }

    /// <summary>
    /// Add a configuration to the current configuration for the application with the specified <see cref="ClientAppId"/>.
    /// </summary>
    /// <param name="appId">Identifier of the application</param>
    /// <param name="jsonConfiguration">JSON document to add</param>
    /// <returns>An <see cref="IConfiguration"/> instance</returns>
    public async ValueTask<IConfiguration> AddConfigurationAsync(ClientAppId appId, string jsonConfiguration, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId);
        ArgumentNullException.ThrowIfNull(jsonConfiguration);

        if(string.IsNullOrWhiteSpace(jsonConfiguration))
        {
            throw new ArgumentException($"Invalid JSON document", nameof(jsonConfiguration));
        }

        using var stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonConfiguration));
            
        // The document is parsed on its own first, so invalid JSON throws here and leaves the
        // application's builder unchanged.
        var config = new ConfigurationBuilder().AddJsonStream(stream).Build();
        // The added configuration layers over earlier ones, so later documents win on duplicate
        // keys. The value returned holds only this document.
        GetBuilder(appId).AddConfiguration(config);
            
        return await ValueTask.FromResult(config).ConfigureAwait(false);
    }

    /// <summary>
    /// Remove the current configuration for the application with the specified <see cref="ClientAppId"/>.
    /// </summary>
    /// <param name="appId"></param>
    public async ValueTask RemoveConfigurationAsync(ClientAppId appId, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(appId);

        // Removing an application with no configuration does nothing, and a later Get starts from
        // empty.
        lock (_configurationBuilders)
        {
            _configurationBuilders.Remove(appId);
        }
            
        await ValueTask.CompletedTask.ConfigureAwait(false);
    }
}
