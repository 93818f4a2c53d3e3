using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

///<inheritdoc cref="IInitializationNotificationSupport"/>
public class BaseMetadataAggregator<TPlugin, TMetadata> : IMetadataAggregator<TMetadata>,
	IInitializationNotificationSupport
	where TPlugin : IMetadataProducer<TMetadata>
	where TMetadata : IDatatypeMetadata
{
	/// <summary>
	/// Captured once when the instance is created; all plugin manager subscriptions below go
	/// through this agent.
	/// </summary>
	protected readonly IAgent _agent = AgentInstance.Current;
	protected readonly IDtpLog _log;
	protected readonly DebugEx DebugEx;
	private readonly string _typeName = typeof(TPlugin).Name;
	private readonly InitializationNotificationSupport _notificationSupport;
	private List<TPlugin> _startedPlugins = [];

	///<summary>
	///This collection will be built up from the plugins that are initialized.
	///</summary>
	private readonly List<TMetadata> _availableDatatypeMetadata = [];

	/// <summary>
	/// Raised after plugins and their metadata have been registered.
	/// Subclasses should hook into this event instead of the plugin manager's PluginsStarted event
	/// to handle the start event. This ensures that the list of plugins is ready to be consumed.
	/// </summary>
	protected event EventHandler? PluginsLoaded;
	protected event EventHandler? PluginsUnloaded;

	/// <summary>
	/// The plugins of type TPlugin that are currently started.
	/// </summary>
	public IEnumerable<TPlugin> StartedPlugins => _startedPlugins;

	/// <summary>
	/// The metadata provided by the currently started plugins.
	/// </summary>
	public IEnumerable<TMetadata> AvailableDatatypeMetadata => _availableDatatypeMetadata;

	/// <summary>
	/// With <see cref="PluginLoadBehavior.Early"/> plugins are registered as soon as the plugin manager starts them.
	/// Otherwise subclasses have to call <see cref="RegisterPluginsAndMetadata"/> themselves.
	/// </summary>
	public BaseMetadataAggregator (string logId, PluginLoadBehavior behavior = PluginLoadBehavior.Early)
	{
		_log = DtpLog.Create(logId);
		DebugEx = new DebugEx(_log);
		// Both conditions are true as soon as the fields exist, so readiness depends only on
		// PluginsLoaded being raised.
		_notificationSupport = new InitializationNotificationSupport(this, _log,
		                                                             new Func<bool>[]
		                                                             {
			                                                             () => AvailableDatatypeMetadata != null,
			                                                             () => StartedPlugins != null
		                                                             });

		// Added in the constructor, so this handler is subscribed before any handler a subclass
		// adds.
		PluginsLoaded += (s, e) =>
		{
			// PluginsLoaded is raised only after a non-empty batch is registered, so waiters are
			// released only once at least one TPlugin has been registered.
			if (_notificationSupport.InitializationConditionsMet())
			{
				_notificationSupport.SignalInitialization();
			}
		};

		_notificationSupport.InitializationStateNotification +=
			(s, e) => InitializationStateNotification.SafeInvoke(s, e);

		// Otherwise nothing registers automatically: unless a subclass calls
		// RegisterPluginsAndMetadata, every query waits until its token is cancelled.
		if (behavior == PluginLoadBehavior.Early)
		{
			_agent.PluginManager.PluginsStarted += (s, e) =>
			{
				// Filters the changed plugins to TPlugin; an empty result registers nothing and
				// raises no event.
				var plugins = GetPlugins(e);
				RegisterPluginsAndMetadata(plugins);
			};
		}

		// Subscribed for every load behavior, so stopped plugins are always removed.
		_agent.PluginManager.PluginsStopped += (s, e) =>
		                                       {
			                                       var plugins = GetPlugins(e);
			                                       UnregisterPluginsAndMetadata(plugins);
		                                       };
	}

	///<inheritdoc cref="IMetadataAggregator{MetadataType}"/>
	public async ValueTask<IEnumerable<TMetadata>> GetAllDatatypeMetadataAsync(CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct)
		                          .ConfigureAwait(continueOnCapturedContext: false);

		// checking this here because we can have multiple subagents executing the GetAllMetadata when the first is executed.
		if (!AvailableDatatypeMetadata.Any())
		{
			throw new DtpException($"No {_typeName} plugins have been discovered yet.");
		}

		// This is the live list, not a copy; a later register or unregister during enumeration
		// makes the enumerator throw InvalidOperationException.
		return AvailableDatatypeMetadata;
	}

	///<inheritdoc cref="IMetadataAggregator{MetadataType}"/>
	public async ValueTask<TMetadata> GetDatatypeMetadataAsync(DatatypeId datatypeId, CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct)
		                          .ConfigureAwait(continueOnCapturedContext: false);

		// Start may already have been signalled while all plugins have stopped since, leaving the
		// list empty again.
		if (!AvailableDatatypeMetadata.Any())
		{
			throw new DtpException($"No {_typeName} plugins have been discovered yet.");
		}

		// Registration rejects duplicate ids, so at most one entry can match.
		TMetadata? metadata = GetMetadata(datatypeId);
		if (metadata == null)
		{
			throw new ArgumentException($"{datatypeId} is not an available datatype.");
		}

		return metadata;
	}

	///<summary>
	/// This will only get the metadata for the specified commodity type
	///</summary>
	public async ValueTask<IEnumerable<TMetadata>> GetDatatypeMetadataByCommodityAsync(CommodityType commodityType,
	 CancellationToken ct)
	{
		await _notificationSupport.WaitForStartAsync(ct)
		                          .ConfigureAwait(continueOnCapturedContext: false);

		if (!AvailableDatatypeMetadata.Any())
		{
			throw new DtpException($"No {_typeName} plugins have been discovered yet.");
		}

		// Checked after the empty check, so with no plugins an invalid commodity yields
		// DtpException, not ArgumentException.
		if (!EnumValidator.IsValid(commodityType))
		{
			throw new ArgumentException($"The {nameof(CommodityType)} {commodityType} is not valid");
		}

		// Deferred: the filter runs over the live list when the caller enumerates it.
		return AvailableDatatypeMetadata.Where(m => m.CommodityType == commodityType);
	}

	///<summary>
	///This will be used to add the passed in plugins and the metadata
	///they provide to the started plugins and the available metadata
	///</summary>
	protected void RegisterPluginsAndMetadata(IEnumerable<TPlugin>? plugins)
	{
		// Null or empty input is a no-op and raises no event.
		if (plugins?.Any() != true)
		{
			return;
		}

		// Compares only against plugins already started, using TPlugin equality.
		ThrowIfDuplicatePlugins(plugins);

		// Collected into a list, so each plugin's GetDatatypeMetadata runs once and the same items
		// are checked and added.
		IEnumerable<TMetadata> datatypeMetadata = GetDatatypeMetadata(plugins);

		// Checks run before either list changes, so a rejected batch leaves both lists untouched.
		ThrowIfDuplicateDatatypes(AvailableDatatypeMetadata.Concat(datatypeMetadata));

		_availableDatatypeMetadata.AddRange(datatypeMetadata);
		_startedPlugins.AddRange(plugins);

		PluginsLoaded?.SafeInvoke(this, EventArgs.Empty);
	}

	///<summary>
	///This will be used to remove any metadata that was
	///previously provided by this plugin during its init function
	///</summary>
	private void UnregisterPluginsAndMetadata(IEnumerable<TPlugin>? plugins)
	{
		if (plugins?.Any() != true)
		{
			return;
		}

		_log.Trace($"Removing the metadata related to the stopped {plugins.Count()} plugins.");
		// Metadata is requested from the plugins again at stop time; only items equal to
		// registered entries are removed.
		Remove(GetDatatypeMetadata(plugins));
		Remove(plugins);

		PluginsUnloaded?.SafeInvoke(this, EventArgs.Empty);
	}

	///<summary>
	///Gets from e.ChangedPlugins the list of plugins of type TPlugin.
	///</summary>
	private static IEnumerable<TPlugin>? GetPlugins(PluginStateChangedEventArgs e) =>
		e?.ChangedPlugins.Where(o => o is TPlugin)
		 .Cast<TPlugin>();

	///<summary>
	///Removes the datatypes from our list of available datatypes.
	///</summary>
	private void Remove(IEnumerable<TMetadata>? datatypesMetadata)
	{
		if (datatypesMetadata == null)
		{
			return;
		}

		foreach (TMetadata datatype in datatypesMetadata)
		{
			// Removes the first equal entry; items not in the list are ignored.
			_availableDatatypeMetadata.Remove(datatype);
		}
	}

	///<summary>
	///Removes the plugins from our list of started plugins.
	///</summary>
	private void Remove(IEnumerable<TPlugin> plugins)
	{
		foreach (TPlugin plugin in plugins)
		{
			_startedPlugins.Remove(plugin);
		}
	}

	///<summary>
	///Returns all of the datatypes related to the passed in plugins.
	///</summary>
	private static IEnumerable<TMetadata> GetDatatypeMetadata(IEnumerable<TPlugin> plugins)
	{
		List<TMetadata> datatypeMetadata = [];

		foreach (TPlugin plugin in plugins)
		{
			datatypeMetadata.AddRange(plugin.GetDatatypeMetadata());
		}

		return datatypeMetadata;
	}

	///<summary>
	///This will return null if the datatype is not available.
	///</summary>
	protected TMetadata? GetMetadata(DatatypeId datatypeId) =>
		AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId);

	///<summary>
	/// This method checks to see if any of the passed in plugins has already been started
	/// </summary>
	private void ThrowIfDuplicatePlugins(IEnumerable<TPlugin> plugins)
	{
		// Intersect uses the default equality of TPlugin.
		if (_startedPlugins.Intersect(plugins)
		                   .Any())
		{
			throw new DtpException("Duplicate plugin load detected");
		}
	}

	///<summary>
	/// This method checks to see if there's any duplication of the DatatypeId in the passed in metadata
	/// In the event there is conflicting DatatypeId across assemblies, we've chosen to throw the exception from the SDK vs
	/// the Framework in order to provide more context.
	/// </summary>
	private void ThrowIfDuplicateDatatypes(IEnumerable<TMetadata> datatypeMetadata)
	{
		// First, gather duplicate IDs as a collection of DatatypeIds
		IEnumerable<DatatypeId> duplicateIds = datatypeMetadata
		                                      .GroupBy(datatype => datatype.DatatypeId)
		                                      .Where(group => group.Count() > 1)
		                                      .Select(group => group.Key);

		// If empty, return early
		if (!duplicateIds.Any())
		{
			return;
		}

		// If not empty, generate the exception string to help devs find the conflicting plugins

		StringBuilder sb = new();
		
		// duplicateIds is deferred, so the grouping is recomputed here.
		foreach (DatatypeId id in duplicateIds)
		{
			// Lists every entry sharing the id, both already registered and new: id 5 held by one
			// plugin and claimed by another gives two lines.
			foreach (TMetadata datatype in datatypeMetadata.Where(datatype => datatype.DatatypeId == id))
			{
				sb.Append($"\tDatatype ID: {datatype.DatatypeId}, Datatype Name: {datatype.Name}, Plugin ID: {datatype.PluginId}\n");
			}
		}

		throw new DtpException(
			$"There are multiple {_typeName} plugins claiming ownership of the following datatype IDs: \n{sb}");
	}

	#region Initialization Support
	/// <inheritdoc/>
	public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

	/// <inheritdoc/>
	public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
		await _notificationSupport.GetCurrentInitializationStateAsync()
		                          .ConfigureAwait(false);
	#endregion
}
