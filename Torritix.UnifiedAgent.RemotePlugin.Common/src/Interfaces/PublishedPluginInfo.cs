using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;

namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// A plugin that an agent publishes to the others: its id and name, the agent that hosts it and the
    /// interfaces that it exposes.
    /// </summary>
    public class PublishedPluginInfo : ICloneable
    {
        public Guid PluginId { get; set; }

        public string PluginName { get; set; }

        public string PluginVersion { get; set; }

        public AgentDeets PublishingAgentInformation { get; set; }

        public List<ExposedTypeInfo> ExposedTypesInfo { get; set; } = new List<ExposedTypeInfo>();

        /// <summary>
        /// A copy with its own list of exposed types, sharing the publishing agent.
        /// </summary>
        public object Clone()
        {
            var clone = (PublishedPluginInfo)MemberwiseClone();
            clone.ExposedTypesInfo = ExposedTypesInfo?.Select(e => new ExposedTypeInfo
            {
                ExposedType = e.ExposedType,
                ParentTypes = e.ParentTypes?.ToList() ?? new List<string>(),
                AllowUnelevated = e.AllowUnelevated,
            }).ToList();
            return clone;
        }

        /// <summary>
        /// Whether the plugin exposes the interface of that full name, itself or as a parent of one.
        /// </summary>
        public bool HasInterface(string interfaceType) =>
            ExposedTypesInfo?.Any(e => e.ExposedType == interfaceType || (e.ParentTypes?.Contains(interfaceType) ?? false)) ?? false;

        /// <summary>
        /// A plugin is valid with an id, a name and at least one exposed interface.
        /// </summary>
        public bool IsValid(ILog log)
        {
            if (PluginId == Guid.Empty || string.IsNullOrWhiteSpace(PluginName) || ExposedTypesInfo == null || ExposedTypesInfo.Count == 0
                || ExposedTypesInfo.Any(e => string.IsNullOrWhiteSpace(e.ExposedType)))
            {
                log?.Warning($"Published plugin {PluginName} {PluginId} has no id, name or exposed interface");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The exposed interfaces that this process can load; parentTypeNames gets the names of the
        /// interfaces that they derive from.
        /// </summary>
        public IEnumerable<Type> GetExposedInterfaceTypes(out List<string> parentTypeNames, ILog log)
        {
            parentTypeNames = ExposedTypesInfo?.SelectMany(e => e.ParentTypes ?? new List<string>()).Distinct().ToList() ?? new List<string>();
            var types = new List<Type>();
            foreach (var name in ExposedTypesInfo?.Select(e => e.ExposedType) ?? Enumerable.Empty<string>())
            {
                var type = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                if (type == null)
                {
                    log?.Trace($"The exposed interface {name} of plugin {PluginId} is not loaded here");
                    continue;
                }

                types.Add(type);
            }

            return types;
        }

        /// <summary>
        /// Fills the exposed interfaces from the plugin class's PublishedInterface and
        /// PublishedUnelevatedInterface attributes (all unelevated where the class has UnelevatedAccess);
        /// throws where the plugin publishes none, or does not implement one that it names.
        /// </summary>
        public void ValidateAndRetrieveTypes(object plugin, ILog log)
        {
            ArgumentNullException.ThrowIfNull(plugin);
            var pluginType = plugin.GetType();
            var allUnelevated = pluginType.GetCustomAttributes(typeof(UnelevatedAccessAttribute), false).Length != 0;
            var exposed = new List<ExposedTypeInfo>();
            void Add(IEnumerable<Type> types, bool unelevated)
            {
                foreach (var type in types ?? Enumerable.Empty<Type>())
                {
                    if (!type.IsInterface || !type.IsAssignableFrom(pluginType))
                    {
                        throw new InvalidOperationException($"Plugin {pluginType.FullName} publishes {type.FullName}, which is no interface that it implements");
                    }

                    exposed.Add(new ExposedTypeInfo
                    {
                        ExposedType = type.FullName,
                        ParentTypes = type.GetInterfaces().Select(i => i.FullName).ToList(),
                        AllowUnelevated = unelevated || allUnelevated,
                    });
                }
            }

            Add(pluginType.GetCustomAttributes(typeof(PublishedInterfaceAttribute), false).Cast<PublishedInterfaceAttribute>().SelectMany(a => a.Types), false);
            Add(pluginType.GetCustomAttributes(typeof(PublishedUnelevatedInterfaceAttribute), false).Cast<PublishedUnelevatedInterfaceAttribute>().SelectMany(a => a.Types), true);
            if (exposed.Count == 0)
            {
                throw new InvalidOperationException($"Plugin {pluginType.FullName} publishes no interface");
            }

            ExposedTypesInfo = exposed;
            log?.Trace($"Plugin {PluginName} {PluginId} exposes {string.Join(", ", exposed.Select(e => e.ExposedType))}");
        }
    }
}
