/*
 * Declares the scheduler contract nested inside the partial CollectionManager class, as a
 * disposable type with Start, Stop and IsStarted for its lifecycle. Synchronous lookups read
 * datatype state and collection requests keyed by client, datatype and item. Task-returning
 * members submit requests, remove them and change datatype state, and two events let holders react
 * to what the scheduler reports.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

	public sealed partial class CollectionManager
		: BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
		  IAgentPlugin,
		  ICollectionManager,
		  IInitializationNotificationSupport,
		  IDatatypeRestrictions,
		  IDatatypeStateManagement,
		  IAdHocCollectionManager,
		  IStartedPluginsHolder<ICollector>
	{

		/// <summary>
		/// Inherits IDisposable, so whoever holds an implementation is responsible for disposing
		/// it.
		/// </summary>
		public interface IScheduler : IDisposable
		{
			// public synchronous members
			void Start();
			void Stop();

			DatatypeState GetDatatypeState(DatatypeId datatypeId);
			/// <summary>
			/// Resolves at most one request id for a datatype and item pair, while the next member
			/// returns every active id for a datatype alone.
			/// </summary>
			CollectionRequestId GetActiveCollectionRequestId(DatatypeId datatypeId, ItemId itemId);
			List<CollectionRequestId> GetActiveCollectionRequestIds(DatatypeId datatypeId);
			bool IsStarted();
			/// <summary>
			/// Takes a CancellationToken even though it returns its result directly rather than as
			/// a Task.
			/// </summary>
			CollectionRequest GetClientRequest(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
				CancellationToken cancellationToken);

			// public asynchronous members
			Task SubmitAsync(CollectionRequest request, CancellationToken cancellationToken);
			/// <summary>
			/// The three RemoveRequestsAsync overloads differ only in which keys narrow the
			/// removal: client and item, datatype and item, or all three together.
			/// </summary>
			Task RemoveRequestsAsync(ClientAppId clientAppId, ItemId itemId, CancellationToken ct);
			Task RemoveRequestsAsync(DatatypeId datatypeId, ItemId itemId, CancellationToken ct);
			Task RemoveRequestsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
				CancellationToken ct);
			Task RemoveRequestByIdAsync(CollectionRequestId requestId, CancellationToken cancellationToken);
			Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, CancellationToken cancellationToken);
			/// <summary>
			/// Returns a List directly rather than a Task, so callers get the requests without
			/// awaiting.
			/// </summary>
			List<CollectionRequest> GetAllClientRequests(ClientAppId clientAppId, CancellationToken cancellationToken);

			// events
			event EventHandler<WatchLoopCompletedEventArgs> WatchLoopCompleted;
			/// <summary>
			/// Uses the DatatypeRequestsExpiredCallback delegate rather than an EventHandler,
			/// unlike WatchLoopCompleted above.
			/// </summary>
			event DatatypeRequestsExpiredCallback AllDatatypeRequestsExpired;
		}
	}
