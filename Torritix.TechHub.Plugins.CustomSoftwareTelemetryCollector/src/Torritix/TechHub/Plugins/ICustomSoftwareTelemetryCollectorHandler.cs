using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// Telemetry collection plugin data provider interface.
	/// </summary>
	public interface ICustomSoftwareTelemetryCollectorHandler
	{
		/// <summary>
		/// Occurs when any of the instrumentation datatype values have changed.
		/// </summary>
		event EventHandler<DatatypeValueChangedArg> DatatypeValueChanged;

		/// <summary>
		/// Send custom software app telemetry to Tech Hub.
		/// </summary>
		/// <param name="eventTimestamp">
		/// UTC timestamp indicating when the telemetry event happened.
		/// </param>
		/// <param name="clientAppId">
		/// A unique string Id the Managed Software that sent this event.
		/// </param>
		/// <param name="eventValue">
		/// The telemetry event entry from custom software app.
		/// </param>
		/// <param name="associatedFile">
		/// An optional <see cref="AssociatedFile"/> that is associated to the telemetry. 
		/// </param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		/// <remarks>Thread-safe.</remarks>
		/// <returns>Task that can be awaited on for completion.</returns>
		Task RecordEventAsync(ClientAppId clientAppId, DateTimeOffset eventTimestamp, CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile, CancellationToken cancellationToken = default);

		/// <summary>
		/// Get the recorded telemetry events.
		/// </summary>
		/// <param name="itemId">Item Id of the item instance.</param>
		/// <param name="cancellationToken">Optional cancellation token.</param>
		/// <returns>
		/// A list of the recorded telemetry events. 
		/// </returns>
		List<CollectionDatatypeItem<CustomSoftwareTelemetryEvent>> CollectEvents(ItemId itemId, CancellationToken cancellationToken = default);
	}
}
