/*
 * Exposes constraint-based model resolution as a framework plugin. The attribute and the static
 * info both describe the plugin from the same constants. The constructor takes a logger from the
 * host agent. Both resolution calls are passed unchanged to one internal ModelResolution instance,
 * so results, scores and cancellation behave exactly as they do there.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.ModelResolutionPlugin
{
    [PluginAttribute
    (
        PluginGuid,
        PluginName,
        Version = PluginVersion,
        Description = PluginDescription
    )]
    public class ModelResolutionPlugin : IModelResolution, IAgentPlugin, IFrameworkPlugin
    {
        /// <summary>
        /// Built once for the type from the same constants as the attribute, with the GUID string
        /// parsed into a Guid when the type is initialized. Every call to GetAgentPluginInfo
        /// returns this same instance.
        /// </summary>
        private static readonly AgentPluginInfo _agentPluginInfo = new AgentPluginInfo
        {
            PluginGuid = new Guid(PluginGuid),
            PluginName = PluginName,
            PluginVersion = PluginVersion,
            PluginDescription = PluginDescription
        };

        #region Private attributes

        /// <summary>
        /// Plugin metadata
        /// </summary>
        private const string PluginGuid = "{547259D2-BDC1-4EBC-A1DF-C71BA1DBAB01}";
        private const string PluginName = "ModelResolutionPlugin";
        private const string PluginVersion = "1.0.0.0";
        private const string PluginDescription = "Resolve models based on constraints";
        private const string LogId = "ModelRes";

        private readonly ILog Log;
        /// <summary>
        /// ModelResolution has no fields of its own, so this one instance serves every call made
        /// through the plugin.
        /// </summary>
        private readonly ModelResolution _modelResolution = new();

        #endregion

        public ModelResolutionPlugin(IAgent agent)
        {
            // The logger is created under the short LogId, with this class as its type.
            Log = agent.CreateLogger(LogId, typeof(ModelResolutionPlugin));
        }

        /// <summary>Gets info about this plugin.</summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return _agentPluginInfo;
        }

        public void OnStartPlugin()
        {
        }

        public void OnStopPlugin()
        {
        }

        public async Task<List<Resolved<T>>> ResolveRequiredConstraintsAsync<T>(IEnumerable<IConstraint> constraints, List<T> choices, IEqualityComparer<T> comparer, CancellationToken ct) where T : IProvideConstraintValues
        {
            // Awaits and returns the internal result unchanged; the plugin adds no filtering,
            // scoring or logging of its own.
            return await _modelResolution.ResolveRequiredConstraintsAsync(constraints, choices, comparer, ct);
        }

        public async Task<List<Resolved<T>>> ResolveOptionalConstraintsAsync<T>(IEnumerable<IConstraint> constraints, List<T> choices, IEqualityComparer<T> comparer, CancellationToken ct) where T : IProvideConstraintValues
        {
            // The same pass-through applies to optional constraints, where scores are fractions of
            // the constraint count rather than a fixed 1.0.
            return await _modelResolution.ResolveOptionalConstraintsAsync(constraints, choices, comparer, ct);
        }
    }
}
