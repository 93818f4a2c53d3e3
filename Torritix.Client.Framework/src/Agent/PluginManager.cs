using System.Collections;
using System.IO.Enumeration;
using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// Finds the plugin assemblies of an agent, creates each plugin class with the agent and the
    /// published interfaces of the plugins it requires, starts and stops them, and finds them by type.
    /// </summary>
    internal sealed class PluginManager : IPluginManager
    {
        private readonly Agent _agent;
        private readonly IAgentConfig _config;
        private readonly ILog _log;
        private readonly List<(Guid Id, object Plugin)> _created = new List<(Guid, object)>();
        private readonly List<IFrameworkPlugin> _started = new List<IFrameworkPlugin>();
        private readonly object _sync = new object();

        public PluginManager(Agent agent, IAgentConfig config, ILog log)
        {
            _agent = agent;
            _config = config;
            _log = log;
        }

        public event EventHandler<PluginsStartedEventArgs> PluginsStarted;

        /// <summary>
        /// The resolvers of plugins published elsewhere, as the remote plugin manager registers them.
        /// </summary>
        internal List<IDynamicPluginResolver> DynamicPluginResolvers { get; } = new List<IDynamicPluginResolver>();

        public void RegisterDynamicPluginResolver(IDynamicPluginResolver resolver)
        {
            lock (_sync)
            {
                DynamicPluginResolvers.Add(resolver);
            }
        }

        public void UnregisterDynamicPluginResolver(IDynamicPluginResolver resolver)
        {
            lock (_sync)
            {
                DynamicPluginResolvers.Remove(resolver);
            }
        }

        public event EventHandler<PluginsStoppedEventArgs> PluginsStopped;

        public object FindPluginByType(Type type)
        {
            lock (_sync)
            {
                return _created.Select(c => c.Plugin).FirstOrDefault(type.IsInstanceOfType);
            }
        }

        public IEnumerable FindPluginsByType(Type type)
        {
            lock (_sync)
            {
                return _created.Select(c => c.Plugin).Where(type.IsInstanceOfType).ToList();
            }
        }

        public T FindPluginByType<T>() => (T)FindPluginByType(typeof(T));

        public IEnumerable<T> FindPluginsByType<T>() => FindPluginsByType(typeof(T)).Cast<T>();

        public List<T> FindPluginsByType<T>(PluginResolution resolution)
        {
            if (resolution != PluginResolution.ActiveLoadOnly && resolution != PluginResolution.ActiveOnly)
            {
                return FindPluginsByType<T>().ToList();
            }

            lock (_sync)
            {
                return _started.OfType<T>().ToList();
            }
        }

        /// <summary>
        /// With <see cref="PluginResolution.ActiveLoadOnly"/> or <see cref="PluginResolution.ActiveOnly"/>
        /// only the started plugins are found; else every plugin that the agent created.
        /// </summary>
        public IEnumerable<IFrameworkPlugin> FindPluginsByType(Type type, PluginResolution resolution)
        {
            if (resolution != PluginResolution.ActiveLoadOnly && resolution != PluginResolution.ActiveOnly)
            {
                return FindPluginsByType(type).OfType<IFrameworkPlugin>();
            }

            lock (_sync)
            {
                return _started.Where(type.IsInstanceOfType).ToList();
            }
        }

        /// <summary>
        /// With <see cref="PluginResolution.ActiveLoadOnly"/> or <see cref="PluginResolution.ActiveOnly"/>
        /// only a started plugin is found; else any plugin that the agent created. Where the agent holds
        /// none, the dynamic resolvers are asked, unless the resolution is <see cref="PluginResolution.LocalOnly"/>.
        /// </summary>
        public T FindPluginByType<T>(PluginResolution resolution) => (T)FindPluginByType(typeof(T), resolution);

        public async Task<IFrameworkPlugin> FindPluginByTypeAsync(Type type, PluginResolution resolution) =>
            await FindOrResolveAsync(type, resolution).ConfigureAwait(false) as IFrameworkPlugin;

        public async Task<T> FindPluginByTypeAsync<T>(PluginResolution resolution) => (T)await FindOrResolveAsync(typeof(T), resolution).ConfigureAwait(false);

        public object FindPluginByType(Type type, PluginResolution resolution) => FindOrResolveAsync(type, resolution).GetAwaiter().GetResult();

        private async Task<object> FindOrResolveAsync(Type type, PluginResolution resolution) =>
            FindLocalPluginByType(type, resolution) ?? (resolution == PluginResolution.LocalOnly ? null : await ResolveAsync(Guid.Empty, type).ConfigureAwait(false));

        /// <summary>
        /// Asks each registered resolver, in turn, for the plugin published elsewhere: by its id, or by the
        /// interface alone where the id is empty.
        /// </summary>
        private async Task<object> ResolveAsync(Guid pluginId, Type type)
        {
            IDynamicPluginResolver[] resolvers;
            lock (_sync)
            {
                resolvers = DynamicPluginResolvers.ToArray();
            }

            foreach (var resolver in resolvers)
            {
                var plugin = await resolver.ResolvePluginAsync(pluginId, type).ConfigureAwait(false);
                if (plugin != null)
                {
                    return plugin;
                }
            }

            return null;
        }

        private object FindLocalPluginByType(Type type, PluginResolution resolution)
        {
            if (resolution == PluginResolution.LastRegistered)
            {
                lock (_sync)
                {
                    return _created.Select(c => c.Plugin).LastOrDefault(type.IsInstanceOfType);
                }
            }

            if (resolution != PluginResolution.ActiveLoadOnly && resolution != PluginResolution.ActiveOnly)
            {
                return FindPluginByType(type);
            }

            lock (_sync)
            {
                return _started.FirstOrDefault(type.IsInstanceOfType);
            }
        }

        /// <summary>
        /// The plugin assembly files beside the program: those that the wildcards match, or all of them
        /// where AutoLoadPlugins is set or no wildcard is given.
        /// </summary>
        internal IEnumerable<string> PluginFiles(string directory)
        {
            var wildcards = _config.PluginWildcards?.ToList() ?? new List<string>();
            var all = Directory.EnumerateFiles(directory, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
            if (_config.AutoLoadPlugins || wildcards.Count == 0)
            {
                return all;
            }

            return all.Where(f => wildcards.Any(w => FileSystemName.MatchesSimpleExpression(w, Path.GetFileName(f), ignoreCase: true)));
        }

        /// <summary>
        /// How long the agent waits for a plugin's start before it goes on to the next.
        /// </summary>
        internal static readonly TimeSpan StartWait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Loads and creates every plugin found beside the program, tells the agent that they are loaded,
        /// then starts them in turn. A start that has not returned within <see cref="StartWait"/> is logged
        /// and the agent goes on; the plugin counts as started, and is announced, when its start returns.
        /// </summary>
        public void LoadAndStartPlugins(string directory, Action pluginsLoaded)
        {
            var validator = new PluginValidator(_config);
            var candidates = new List<Type>();
            foreach (var file in PluginFiles(directory))
            {
                var refusal = validator.Refusal(file);
                if (refusal != null)
                {
                    _log.Warning($"Plugin assembly {Path.GetFileName(file)} refused: {refusal}");
                    continue;
                }

                candidates.AddRange(PluginTypes(file));
            }

            var created = Order(candidates).Select(Create).OfType<IFrameworkPlugin>().ToList();
            pluginsLoaded();
            var started = created.Where(StartWithinWait).ToList();

            Publish();
            if (started.Count > 0)
            {
                Announce(PluginsStarted, new PluginsStartedEventArgs(started));
            }
        }

        /// <summary>
        /// Creates the plugins of type <typeparamref name="T"/> that the sources' assemblies hold, each
        /// assembly checked by the agent's plugin validation first.
        /// </summary>
        public IEnumerable<T> LoadPluginsFromSources<T>(params Common.PluginSource.PluginSource<T>[] sources)
        {
            var validator = new PluginValidator(_config);
            var candidates = new List<Type>();
            foreach (var file in sources.SelectMany(s => s.Assemblies()).Select(f => f.FullName).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                var refusal = validator.Refusal(file);
                if (refusal != null)
                {
                    _log.Warning($"Plugin assembly {Path.GetFileName(file)} refused: {refusal}");
                    continue;
                }

                candidates.AddRange(PluginTypes(file).Where(typeof(T).IsAssignableFrom));
            }

            return Order(candidates).Select(Create).OfType<T>().ToList();
        }

        /// <summary>
        /// Starts the plugins and tells the agent's listeners which of them started.
        /// </summary>
        public List<IFrameworkPlugin> StartPlugins(IEnumerable<IFrameworkPlugin> plugins)
        {
            var started = plugins.Where(Start).ToList();
            if (started.Count > 0)
            {
                Announce(PluginsStarted, new PluginsStartedEventArgs(started));
            }

            return started;
        }

        public void StopPlugins()
        {
            List<IFrameworkPlugin> stopping;
            lock (_sync)
            {
                stopping = Enumerable.Reverse(_started).ToList();
                _started.Clear();
            }

            foreach (var plugin in stopping)
            {
                try
                {
                    plugin.OnStopPlugin();
                    _log.Info($"Plugin {plugin.GetType().FullName} stopped");
                }
                catch (Exception e)
                {
                    _log.Error(e, $"Plugin {plugin.GetType().FullName} failed to stop");
                }
            }

            if (stopping.Count > 0)
            {
                Announce(PluginsStopped, new PluginsStoppedEventArgs(stopping));
            }

            lock (_sync)
            {
                foreach (var disposable in _created.Select(c => c.Plugin).OfType<IDisposable>().Reverse())
                {
                    try
                    {
                        disposable.Dispose();
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, $"Plugin {disposable.GetType().FullName} failed to dispose");
                    }
                }

                _created.Clear();
            }
        }

        private IEnumerable<Type> PluginTypes(string file)
        {
            Type[] types;
            try
            {
                var assembly = Assembly.LoadFrom(file);
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            catch (Exception e) when (e is BadImageFormatException || e is FileLoadException || e is FileNotFoundException)
            {
                return Array.Empty<Type>();
            }

            var pluginType = _config.ExternalAgentPluginType ?? typeof(IFrameworkPlugin);
            return types.Where(t => t.IsClass && !t.IsAbstract && PluginAttributeOf(t) != null && pluginType.IsAssignableFrom(t));
        }

        internal static PluginAttribute PluginAttributeOf(Type type)
        {
            try
            {
                return type.GetCustomAttributes(false).OfType<PluginAttribute>().FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Hands the event to each of its subscribers; one that fails is logged, as a plugin that fails to
        /// start or stop is, and the others still get it.
        /// </summary>
        private void Announce<TArgs>(EventHandler<TArgs> handlers, TArgs args)
        {
            foreach (EventHandler<TArgs> handler in handlers?.GetInvocationList() ?? [])
            {
                try
                {
                    handler(_agent, args);
                }
                catch (Exception e)
                {
                    _log.Error(e, $"A subscriber of {typeof(TArgs).Name} ({handler.Method.DeclaringType?.FullName}) failed");
                }
            }
        }

        private static Guid IdOf(Type type) => Guid.TryParse(PluginAttributeOf(type)?.Id, out var id) ? id : Guid.Empty;

        private static IEnumerable<Guid> RequiredIds(Type type) =>
            type.GetCustomAttributes<PluginRequiresAttribute>(false)
                .Select(r => Guid.TryParse(r.Id, out var id) ? id : Guid.Empty)
                .Where(id => id != Guid.Empty);

        /// <summary>
        /// Internal plugins first, then Any, then None, unless the config ignores plugin order and takes them
        /// as it finds them; and each plugin after the plugins that it requires. A plugin waits for those it
        /// requires, and the others keep their places.
        /// </summary>
        internal IEnumerable<Type> Order(IEnumerable<Type> types)
        {
            var remaining = _config.IgnorePluginOrder ? types.ToList() : types.OrderBy(t => PluginAttributeOf(t).OrderGroup).ToList();
            var byId = remaining.GroupBy(IdOf).ToDictionary(g => g.Key, g => g.First());
            var ordered = new List<Type>();
            bool Ready(Type type) => RequiredIds(type).All(id => !byId.TryGetValue(id, out var required) || required == type || ordered.Contains(required));
            while (remaining.Count > 0)
            {
                // Plugins that require each other in a circle are taken as they come.
                var next = remaining.FirstOrDefault(Ready) ?? remaining[0];
                ordered.Add(next);
                remaining.Remove(next);
            }

            return ordered;
        }

        /// <summary>
        /// Creates the plugin with the constructor of most parameters that can all be handed on: the
        /// agent, a logger, or an interface of a plugin already created. A plugin whose required plugin
        /// is missing is not created unless it allows dynamic resolving; then an interface that no plugin
        /// here has is asked of the dynamic resolvers, by the ids of the missing plugins.
        /// </summary>
        internal IFrameworkPlugin Create(Type type)
        {
            var name = PluginAttributeOf(type).Name ?? type.Name;
            var dynamicIds = new List<Guid>();
            foreach (var requires in type.GetCustomAttributes<PluginRequiresAttribute>(false))
            {
                bool present;
                lock (_sync)
                {
                    present = Guid.TryParse(requires.Id, out var id) && _created.Any(c => c.Id == id);
                }

                if (!present && !requires.AllowDynamicResolving)
                {
                    _log.Error($"Plugin {name} not created: the plugin {requires.Id} that it requires is not loaded");
                    return null;
                }

                if (!present && Guid.TryParse(requires.Id, out var dynamicId))
                {
                    dynamicIds.Add(dynamicId);
                }
            }

            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var args = ctor.GetParameters().Select(p => Argument(p.ParameterType, type, dynamicIds)).ToArray();
                if (args.Any(a => a == null))
                {
                    continue;
                }

                try
                {
                    var plugin = (IFrameworkPlugin)ctor.Invoke(args);
                    lock (_sync)
                    {
                        _created.Add((IdOf(type), plugin));
                    }

                    _log.Info($"Plugin {name} ({type.FullName}) constructed");
                    return plugin;
                }
                catch (TargetInvocationException e)
                {
                    _log.Error(e.InnerException ?? e, $"Plugin {name} ({type.FullName}) failed to construct");
                    return null;
                }
            }

            _log.Error($"Plugin {name} ({type.FullName}) not created: no constructor whose parameters the agent can hand on");
            return null;
        }

        private object Argument(Type parameterType, Type pluginType, List<Guid> dynamicIds)
        {
            if (parameterType.IsAssignableFrom(typeof(Agent)))
            {
                return _agent;
            }

            if (parameterType == typeof(ILog))
            {
                return _agent.CreateLogger(pluginType.Name, pluginType);
            }

            return parameterType.IsInterface
                ? FindPluginByType(parameterType) ?? dynamicIds.Select(id => ResolveAsync(id, parameterType).GetAwaiter().GetResult()).FirstOrDefault(p => p != null)
                : null;
        }

        private bool Start(IFrameworkPlugin plugin)
        {
            var type = plugin.GetType().FullName;
            try
            {
                var info = plugin.GetAgentPluginInfo();
                _log.Info($"Plugin {info?.PluginName} {info?.PluginGuid} version {info?.PluginVersion} enabled {info?.PluginEnabled}");
                if (info != null && !info.PluginEnabled)
                {
                    return false;
                }

                plugin.OnStartPlugin();
                lock (_sync)
                {
                    _started.Add(plugin);
                }

                _log.Info($"Plugin {type} started");
                return true;
            }
            catch (Exception e)
            {
                _log.Error(e, $"Plugin {type} failed to start");
                return false;
            }
        }

        /// <summary>
        /// Starts the plugin as <see cref="Start"/> does, but waits for it only <see cref="StartWait"/>: a start
        /// that takes longer is logged, and the plugin is announced on its own once its start returns.
        /// </summary>
        private bool StartWithinWait(IFrameworkPlugin plugin)
        {
            var start = Task.Run(() => Start(plugin));
            if (start.Wait(StartWait))
            {
                return start.Result;
            }

            _log.Warning($"Plugin {plugin.GetType().FullName} has not started within {StartWait.TotalSeconds} s; the agent goes on");
            start.ContinueWith(t =>
            {
                if (t.Result)
                {
                    Announce(PluginsStarted, new PluginsStartedEventArgs([plugin]));
                }
            }, TaskScheduler.Default);
            return false;
        }

        private void Publish()
        {
            foreach (var id in _config.PluginsToPublish ?? new List<Guid>())
            {
                bool found;
                lock (_sync)
                {
                    found = _created.Any(c => c.Id == id);
                }

                _log.Info(found ? $"Plugin {id} published" : $"Plugin {id} to publish is not loaded");
            }
        }
    }
}
