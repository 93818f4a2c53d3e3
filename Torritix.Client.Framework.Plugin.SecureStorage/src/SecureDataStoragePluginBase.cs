/*
 * Adapts the secure storage base to the agent plugin lifecycle. The constructor picks the data
 * directory. InitializePluginInfo fills plugin metadata from the attributes on the concrete type
 * and creates a logger from the agent when none was given, and GetAgentPluginInfo reports that
 * metadata. OnStartPlugin builds the databases and OnStopPlugin releases the storage; each updates
 * a lock-guarded PluginCondition whose setter raises PluginConditionChangeHandler.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Microsoft;
using System;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
   /// <summary>
   /// This plugin enables other agent plugins to create and use a secure storage.
   /// </summary>
   [SupportedOSPlatform("windows")]
   public abstract class SecureDataStoragePluginBase : SecureDataStorageBase, IAgentPlugin, IFrameworkPluginConditionNotification
   {
      // The following are populated from PluginAttribute related to the current class's type.
      private string pluginId;
      /// <summary>
      /// Filled by InitializePluginInfo. GetAgentPluginInfo throws if the name, id, either version
      /// or the description is still blank.
      /// </summary>
      private string pluginName;
      private string pluginVersion;
      private string pluginApiVersion;
      private string pluginDescription;
      private string publisherCompany;
      private string publisherWebsite;
      private string publisherSupport;

      /// <summary>
      /// Guarded by _SyncObject and accessed only through the PluginCondition property.
      /// </summary>
      private PluginCondition _PluginCondition;
      private readonly object _SyncObject = new object();
      protected readonly IAgent _Agent;

      /// <summary>
      /// Sets the plugin status. 
      /// This can be set by this or sub-classes. It can only be read by sub-classes.
      /// </summary>
      protected virtual PluginCondition PluginCondition
      {
         get
         {
            lock (_SyncObject)
            {
               return this._PluginCondition;
            }
         }
         set
         {
            lock (_SyncObject)
            {
               _PluginCondition = value;
               // The new value is stored before the event is raised through AsyncFireAndForget,
               // and both happen inside the lock.
               PluginConditionChangeHandler?.AsyncFireAndForget(this, EventArgs.Empty);
            }
         }
      }

      /// <summary>
      /// This is the base plugin class
      /// </summary>
      protected SecureDataStoragePluginBase(IAgent agent, ILogger logger, IFileSystemWrapper fileSystemWrapper) : base("", logger, fileSystemWrapper)
      {
         // The empty databasePath handed to the base constructor is replaced below.
         Requires.NotNull(agent, nameof(agent));
         Requires.NotNull(fileSystemWrapper, nameof(fileSystemWrapper));

         this._Agent = agent;
         // Falls back to this assembly's folder when the agent gives no data directory. Stores
         // then live in a DataStore subfolder; for example, C:\Agent becomes C:\Agent\DataStore.
         // If the directory is null, _DataDirectory stays empty.
         string dataDir = string.IsNullOrEmpty(agent.AgentDataDirectory) ? System.IO.Path.GetDirectoryName(typeof(SecureDataStoragePluginBase).Assembly.Location) : agent.AgentDataDirectory;
         if (dataDir != null)
         {
            this._DataDirectory = System.IO.Path.Combine(dataDir, "DataStore");
         }
      }

      /// <summary>
      ///  Populate all the plugin attributes
      /// </summary>
      /// <param name="pluginType"></param>
      protected void InitializePluginInfo(Type pluginType)
      {
         // PluginAttribute
         if (pluginType.GetCustomAttribute(typeof(Common.Annotations.PluginAttribute), true) is Common.Annotations.PluginAttribute pluginAttribute)
         {
            // The attribute's Version fills both pluginVersion and pluginApiVersion.
            this.pluginName = pluginAttribute?.Name;
            this.pluginId = pluginAttribute?.Id;
            this.pluginApiVersion = pluginAttribute?.Version;
            this.pluginVersion = pluginAttribute?.Version;
            this.pluginDescription = pluginAttribute?.Description;
         }

         // DescriptorAttribute
         if (pluginType.GetCustomAttribute(typeof(Common.Annotations.DescriptorAttribute), true) is Common.Annotations.DescriptorAttribute pluginDescriptor)
         {
            // Overrides any description taken from PluginAttribute.
            this.pluginDescription = pluginDescriptor?.Description;
         }

         // PublisherAttribute
         if (pluginType.GetCustomAttribute(typeof(Common.Annotations.PublisherAttribute), true) is Common.Annotations.PublisherAttribute publisherAttribute)
         {
            this.publisherCompany = publisherAttribute?.Name;
            this.publisherWebsite = publisherAttribute?.Website;
            this.publisherSupport = publisherAttribute?.Support;
         }

         //Set Logger
         if (base._Logger == null)
         {
            // Runs after the attributes are read because pluginName names the new logger. A logger
            // injected through the constructor is kept.
            base._Logger = Logger.GetInstance(_Agent.CreateLogger(pluginName, typeof(SecureDataStoragePluginBase)));
         }
      }

      /// <see cref="IAgentPlugin.GetAgentPluginInfo()"/>
      public AgentPluginInfo GetAgentPluginInfo()
      {
         // These are already verified by IAgentPluginCatalog, but check them for good measures due to inheritability.
         Microsoft.Verify.Operation(!string.IsNullOrWhiteSpace(pluginName), nameof(pluginName));
         // Verify.Operation throws InvalidOperationException when its condition is false. pluginId
         // must also parse as a Guid for the return below to succeed.
         Microsoft.Verify.Operation(!string.IsNullOrWhiteSpace(pluginId), nameof(pluginId));
         Microsoft.Verify.Operation(!string.IsNullOrWhiteSpace(pluginVersion), nameof(pluginVersion));
         Microsoft.Verify.Operation(!string.IsNullOrWhiteSpace(pluginApiVersion), nameof(pluginApiVersion));
         Microsoft.Verify.Operation(!string.IsNullOrWhiteSpace(pluginDescription), nameof(pluginDescription));

         return new AgentPluginInfo
         {
            PluginName = this.pluginName,
            PluginGuid = new Guid(this.pluginId),
            PluginVersion = this.pluginVersion,
            PluginApiVersion = this.pluginApiVersion,
            PluginDescription = this.pluginDescription
         };
      }

      /// <see cref="IAgentPlugin.OnStartPlugin()"/>
      public void OnStartPlugin()
      {
         try
         {
            // InitializeDatabases logs its own failures without rethrowing, and the Running
            // condition is set once it returns.
            InitializeDatabases();
            PluginCondition = new PluginRunningCondition();
         }
         catch (Exception ex)
         {
            PluginCondition = new PluginErrorCondition();
            _Logger?.LogError("SecureDataStorage: Initialization Error - " + ex.Message);
         }
      }

      /// <see cref="IAgentPlugin.OnStopPlugin()"/>
      public void OnStopPlugin()
      {
         PluginCondition = new PluginStoppedCondition();
         // Only the storage object is disposed and its reference cleared.
         _secureDataStorage?.Dispose();
         _secureDataStorage = null;
      }

      /// <see cref="IAgentPlugin.PluginConditionChangeHandler"/>
      public event EventHandler PluginConditionChangeHandler;

      /// <see cref="IFrameworkPluginConditionNotification.CurrentConditionAsync()"/>
      public async Task<PluginCondition> CurrentConditionAsync()
      {
         // Reads the property on the thread pool, taking the same lock as the setter.
         return await Task.Run(() => PluginCondition);
      }
   }
}
