/*
 * Finds the policy adapters registered locally with the plugin manager and returns them in a fixed
 * order. GetAdapters first asks for a locally registered hierarchy plugin and lets it order the
 * list in place. If no such plugin is found, or it throws, the hierarchy passed to the constructor
 * orders the same list instead. The list returned is the one the plugin manager handed back, or an
 * empty list when it returned null.
 */
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Interfaces;
using System;
using System.Collections.Generic;

namespace Torritix.Policy.Manager.Common
{
    public class AdapterDiscovery : IAdapterDiscovery
    {
        private readonly IPluginManager _PluginManager;
        private readonly IPolicyAdapterHierarchy _DefaultPolicyHierarchy;
        private readonly ILog _Log;

        public AdapterDiscovery(IPluginManager pluginManager, IPolicyAdapterHierarchy defaultPolicyHierarchy, ILog log)
        {
            _PluginManager = pluginManager ?? throw new ArgumentNullException(nameof(pluginManager));
            _DefaultPolicyHierarchy = defaultPolicyHierarchy ?? throw new ArgumentNullException(nameof(defaultPolicyHierarchy));
            _Log = log;
        }

        public IList<IPolicyAdapter> GetAdapters()
        {
            var adapters = _PluginManager.FindPluginsByType<IPolicyAdapter>(PluginResolution.LocalOnly) ??
                new List<IPolicyAdapter>();

            const string methodName = "AdapterDiscovery";
            // With zero or one adapter there is nothing to order, so the list goes back untouched
            // and neither hierarchy is consulted.
            if (adapters.Count <= 1)
            {
                _Log?.Warning($"{methodName} - No policy adapters found in process.");
                return adapters;
            }

            // Stays false unless the custom hierarchy finished OrderAdapters without throwing; the
            // finally block reads it to decide whether the default hierarchy must still order the
            // list.
            bool orderingCompleted = false;
            try
            {
                IPolicyAdapterHierarchy hierarchy = _PluginManager.FindPluginByType<IPolicyAdapterHierarchy>(PluginResolution.LocalOnly);
                if (hierarchy != null)
                {
                    _Log?.Info($"{methodName} - Using custom hierarchy plugin: {hierarchy.GetType().Name}");
                    hierarchy.OrderAdapters(adapters);
                    orderingCompleted = true;
                }
            }
            catch (Exception e)
            {
                _Log?.Error(e, $"{methodName} - Exception while using a custom hierarchy plugin. Reverting to default hierarchy.");
            }
            finally
            {
                if (!orderingCompleted)
                {
                    _Log?.Info($"{methodName} - Using default hierarchy implementation: {_DefaultPolicyHierarchy.GetType().Name}");
                    _DefaultPolicyHierarchy.OrderAdapters(adapters);
                }
            }

            return adapters;
        }
    }
}
