/*
 * Supplies the policy plugin: AIProStudioPolicy when configuration enables mocks, otherwise the
 * plugin found through the plugin manager. CreateAsync returns null when no plugin is found. A
 * plugin without the notification interface is returned at once; any other plugin is returned only
 * after PluginHelper waits for it, with the configured bypass flag passed along.
 */
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Infrastructure;
using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Server.Factories
{
    public class PolicyPluginFactory
    {
        private readonly IPluginManager? _pluginManager;
        private readonly IConfiguration  _config;

        public PolicyPluginFactory(IPluginManager pluginManager, IConfiguration config)
        {
            _pluginManager = pluginManager ?? throw new ArgumentNullException(nameof(pluginManager));
            _config        = config        ?? throw new ArgumentNullException(nameof(config));
        }

        /// <summary>
        /// With this constructor the plugin manager stays null, and CreateAsync dereferences it, so
        /// only the mock branch of Create can run.
        /// </summary>
        public PolicyPluginFactory(IConfiguration config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public IProAIStudioPolicy Create()
        {
            if (!MMFSdkOptions.IsMockEnabled(_config))
            {
                // Blocks on CreateAsync; a null result from it is passed straight to the caller.
                return CreateAsync().GetAwaiter().GetResult();
            }
            return CreateMock();
        }

        private IProAIStudioPolicy CreateMock()
        {
            Console.WriteLine("creating AIProStudioPolicyMock");
            return new AIProStudioPolicy();
        }

        public async Task<IProAIStudioPolicy?> CreateAsync()
        {
            // Attempt to find the policy plugin.
            IProAIStudioPolicy? policyPlugin = await _pluginManager!.FindPluginByTypeAsync<IProAIStudioPolicy>().ConfigureAwait(false);
            if (policyPlugin == null)
            {
                Console.WriteLine("Policy plugin not found.");
                return null;
            }

            // If the plugin supports the notification interface, wait until it is running.
            var notifiedPlugin = policyPlugin as IFrameworkPluginConditionNotification;
            if (notifiedPlugin == null)
            {
                Console.WriteLine("Policy plugin does not implement IFrameworkPluginConditionNotification.");
                return policyPlugin;
            }

            // Have the flexibility to bypass the readiness check of the Policy Plugin,
            // so that we can run the services' API without the plugin's running state
            bool bypassPolicyPluginReadinessCheck = false;
            var bypassValueStr = _config?.GetValue<string>("bypassPolicyPluginReadinessCheck");
            // An empty or missing value, or one bool.TryParse rejects, leaves the bypass false.
            // Unlike the SDK factory, this class does not act on the flag itself but hands it to
            // PluginHelper.
            if (!string.IsNullOrEmpty(bypassValueStr) && bool.TryParse(bypassValueStr, out bool bypassValue))
            {
                bypassPolicyPluginReadinessCheck = bypassValue;
            }

            // Wait until the plugin's worker state is Running.
            await PluginHelper.WaitForPluginToBeRunningAsync(notifiedPlugin, bypassPolicyPluginReadinessCheck).ConfigureAwait(false);
            Console.WriteLine("Policy plugin is now running.");
            return policyPlugin;
        }
    }
}
