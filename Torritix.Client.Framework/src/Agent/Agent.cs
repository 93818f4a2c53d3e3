using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// The agent: it logs where its config says, loads and starts the plugins beside its program, runs
    /// until it is stopped, then stops its plugins.
    /// </summary>
    public class Agent : IAgent, IDisposable
    {
        private readonly LogFile _logFile;
        private readonly ILog _log;
        private readonly PluginManager _pluginManager;
        private readonly ManualResetEventSlim _stop = new ManualResetEventSlim(false);
        private readonly ConcurrentDictionary<string, EventHandler<EventManagerArgs>> _events =
            new ConcurrentDictionary<string, EventHandler<EventManagerArgs>>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, object> _dynamicValues = new ConcurrentDictionary<string, object>();
        private Thread _thread;

        public Agent(IAgentConfig config)
        {
            AgentConfig = config ?? throw new ArgumentNullException(nameof(config));
            _logFile = new LogFile(LogDirectoryOf(config), config.LogPrefixName ?? config.ProductName ?? "Agent", config.LogFileScheme);
            _log = CreateLogger("Agent", typeof(Agent));
            _pluginManager = new PluginManager(this, config, _log);
        }

        /// <summary>
        /// Raised when the agent has stopped its plugins.
        /// </summary>
        public event EventHandler Stopped;

        public event EventHandler<AgentNotification> AgentNotificationsEventHandler;

        public bool IsStarted { get; private set; }

        public IAgentConfig AgentConfig { get; }

        public IPluginManager PluginManager => _pluginManager;

        public string ProductName => AgentConfig.ProductName;

        /// <summary>
        /// The config's log directory, else Logs under the company's and product's folder in the
        /// machine's common application data.
        /// </summary>
        public static string LogDirectoryOf(IAgentConfig config)
        {
            return config.LogDirectory ?? Path.Combine(ProductDirectoryOf(config), "Logs");
        }

        public string AgentDataDirectory => AgentConfig.AgentDataDirectory ?? ProductDirectoryOf(AgentConfig);

        /// <summary>
        /// The company's and product's folder in the machine's common application data.
        /// </summary>
        private static string ProductDirectoryOf(IAgentConfig config) => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            config.CompanyName ?? "Torritix",
            config.ProductName ?? "Agent");

        public string RegPathAgentParam => $@"{RegPathAppProduct}\Parameters";

        public string RegPathAppProduct => $@"SOFTWARE\{AgentConfig.CompanyName ?? "Torritix"}\{AgentConfig.ProductName}";

        /// <summary>
        /// The product's key under HKLM, created where missing; none where the machine has no registry.
        /// </summary>
        public Microsoft.Win32.RegistryKey RegKeyAppProduct => OperatingSystem.IsWindows() ? Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegPathAppProduct) : null;

        public IRegistryWrapper ApplicationRegistry => RegistryWrapper.LocalMachine;

        public object FindPluginByType(Type type) => _pluginManager.FindPluginByType(type);

        public T FindPluginByType<T>() => _pluginManager.FindPluginByType<T>();

        public IEnumerable FindPluginsByType(Type type) => _pluginManager.FindPluginsByType(type);

        public void SecureDataSave(string value, string name)
        {
            var protectedValue = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.LocalMachine);
            Directory.CreateDirectory(SecureDataDirectory);
            File.WriteAllBytes(Path.Combine(SecureDataDirectory, name), protectedValue);
        }

        public object SecureDataLoad(Type type, string name)
        {
            var path = Path.Combine(SecureDataDirectory, name);
            if (!File.Exists(path))
            {
                return null;
            }

            var value = Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(path), null, DataProtectionScope.LocalMachine));
            return Convert.ChangeType(value, type);
        }

        private string SecureDataDirectory => Path.Combine(AgentDataDirectory, "SecureData");

        public ILog CreateLogger(string logId, Type type) => new Log(_logFile, logId);

        public object DynamicValueGet(string name, Type type = null)
        {
            return _dynamicValues.TryGetValue(name, out var value) && (type == null || type.IsInstanceOfType(value)) ? value : null;
        }

        public void DynamicValueSet(string name, object value)
        {
            _dynamicValues[name] = value;
        }

        public void RegisterForEvent(string eventId, EventHandler<EventManagerArgs> handler)
        {
            _events.AddOrUpdate(eventId, handler, (_, existing) => existing + handler);
        }

        public void UnregisterForEvent(string eventId, EventHandler<EventManagerArgs> handler)
        {
            // An event left with no handler is dropped, as if none had registered.
            if (_events.AddOrUpdate(eventId, _ => null, (_, existing) => existing - handler) == null)
            {
                _events.TryRemove(new KeyValuePair<string, EventHandler<EventManagerArgs>>(eventId, null));
            }
        }

        /// <summary>
        /// The agent's process-shutdown event, raised when the process is asked to end (SIGINT, SIGTERM).
        /// </summary>
        internal const string ProcessShutdownEventId = "{C6A8D545-C650-4833-AEE1-354CD8F89116}";

        /// <summary>
        /// A request to end the process goes to the handlers of the process-shutdown event, which then
        /// decide when it ends; with none, the process ends as it would.
        /// </summary>
        private void OnShutdownSignal(PosixSignalContext context)
        {
            if (_events.ContainsKey(ProcessShutdownEventId))
            {
                context.Cancel = true;
                RaiseEvent(new EventManagerArgs(ProcessShutdownEventId));
            }
        }

        internal void RaiseEvent(EventManagerArgs args)
        {
            if (_events.TryGetValue(args.EventId, out var handler))
            {
                handler?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Loads and starts the plugins, blocks until the agent is stopped, then stops them.
        /// </summary>
        public void RunAndBlock()
        {
            var config = AgentConfig;
            _log.Info($"Agent {config.ProductName} {config.ProductVersion} starting, log {_logFile.CurrentPath}");
            if (!config.AllowUnelevatedExecution && !Environment.IsPrivilegedProcess)
            {
                _log.Fatal("Agent must run elevated and is not; it stops");
                Stopped?.Invoke(this, EventArgs.Empty);
                return;
            }

            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, OnShutdownSignal);
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnShutdownSignal);
            _pluginManager.LoadAndStartPlugins(AppContext.BaseDirectory, () => AgentNotificationsEventHandler?.Invoke(this, AgentNotification.PluginsLoaded));
            IsStarted = true;
            AgentNotificationsEventHandler?.Invoke(this, AgentNotification.AgentStarted);
            _log.Info("Agent started");
            _stop.Wait();
            _pluginManager.StopPlugins();
            IsStarted = false;
            AgentNotificationsEventHandler?.Invoke(this, AgentNotification.AgentStopped);
            _log.Info("Agent stopped");
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        public void StopAgent()
        {
            _stop.Set();
        }

        /// <summary>
        /// Runs the agent on a thread of its own.
        /// </summary>
        public void StartThread()
        {
            _thread = new Thread(RunAndBlock) { Name = "Agent", IsBackground = false };
            _thread.Start();
        }

        /// <summary>
        /// Stops the agent and waits for its thread to end.
        /// </summary>
        public void StopThread()
        {
            StopAgent();
            _thread?.Join();
        }

        public void Dispose()
        {
            _stop.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
