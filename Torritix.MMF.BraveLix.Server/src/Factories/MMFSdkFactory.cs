/*
 * Supplies the model management SDK: a mock when configuration enables it, otherwise the plugin
 * found through the agent's plugin manager. Create blocks on the async lookup. Without the bypass
 * setting, the lookup waits for the plugin to report Running; with it, the lookup polls until the
 * plugin exists. Failures are written to the console and the logger, then rethrown.
 */
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.MMF.BraveLix.Server.Mocks;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Server.Factories
{
    public class MMFSdkFactory : IMMFSdkFactory
    {
        private readonly global::Torritix.Client.Framework.Interfaces.IAgent? _agent;
        private readonly ILog? _logger;
        private readonly IConfiguration _config;

        /// <summary>
        /// Rejects a null agent or logger even though the fields are nullable; those fields are
        /// null only after the config-only constructor.
        /// </summary>
        public MMFSdkFactory(IConfiguration config, global::Torritix.Client.Framework.Interfaces.IAgent? agent, ILog? logger)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _agent  = agent  ?? throw new ArgumentNullException(nameof(agent));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// With this constructor the agent stays null, so a non-mock Create returns null. The
        /// lookup is skipped, the bypass loop never runs, and the non-bypass path rejects the null
        /// result.
        /// </summary>
        public MMFSdkFactory(IConfiguration config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public IModelManagementSdk Create()
        {
            if (!MMFSdkOptions.IsMockEnabled(_config))
            {
                // GetAwaiter().GetResult() blocks the caller until the lookup finishes, and
                // rethrows its exception unwrapped rather than as an AggregateException.
                return CreateRealAsync().GetAwaiter().GetResult();
            }
            return CreateMock();
        }

        private IModelManagementSdk CreateMock()
        {
            return new MMFSdkMock(_config);
        }

        private async Task<IModelManagementSdk> CreateRealAsync()
        {
            try
            {   
                IModelManagementSdk? mmSDK = _agent is null ? null : await _agent.PluginManager.FindPluginByTypeAsync<IModelManagementSdk>();

                // Have the flexibility to bypass the readiness check of the MMF SDK Plugin,
                // so that we can run the services' API without the plugin's running state
                bool bypassModelSDKPluginReadinessCheck = false;
                // Only a value that bool.TryParse accepts, such as "true" or "False", sets the
                // flag; a missing or unparsable setting leaves the bypass off.
                if (bool.TryParse(_config?.GetValue<string>("bypassModelSDKPluginReadinessCheck"), out bool bypassValue))
                    bypassModelSDKPluginReadinessCheck = bypassValue;

                if (bypassModelSDKPluginReadinessCheck)
                {
                    Console.WriteLine("Bypassing the Mode SDK Plugin readiness check..");
                    // Despite its name, the bypass polls once a second with no limit until the
                    // plugin appears; with a null agent it returns null at once.
                    while (mmSDK is null && _agent is not null)
                    {
                        Console.WriteLine("MMFSdkFactory:Create: waiting for MMF SDK plugin...");
                        _logger?.Info("MMFSdkFactory:Create: waiting for MMF SDK plugin...");
                        await Task.Delay(TimeSpan.FromSeconds(1));
                        mmSDK = _agent is null ? null : await _agent.PluginManager.FindPluginByTypeAsync<IModelManagementSdk>();
                    }
                }
                else
                {
                    // Without the bypass, a lookup result that lacks the notification interface,
                    // including null, is logged and null is returned instead of the SDK.
                    if (mmSDK is IFrameworkPluginConditionNotification notifiedPlugin)
                    {
                        await PluginHelper.WaitForPluginToBeRunningAsync(notifiedPlugin).ConfigureAwait(false);
                    }
                    else
                    {
                        _logger?.Error("mmSDK is not IFrameworkPluginConditionNotification");
                        Console.WriteLine("Error mmSDK is not IFrameworkPluginConditionNotification");
                        return null;
                    }
                        
                    Console.WriteLine("Model SDK Plugin is ready. Continue..");
                } 
                return mmSDK;
            }
            catch (Exception ex)
            {
                // Errors from the lookup, the polling or the readiness wait are logged here, and
                // the bare throw keeps their original stack trace.
                var msg = "MMFSdkFactory: Create exception Thrown: " + ex.Message;
                Console.WriteLine(msg);
                _logger?.Error(msg);
                throw;
            }
        }
    }

}
