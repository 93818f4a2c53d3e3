using Torritix.TechHub.Sdk.Metadata;
using System;

namespace Torritix.TechHub.Metadata
{
	/// <summary>
	/// Type of trigger for a collector
	/// </summary>
	public enum CollectionTrigger
	{
		/// <summary>
		/// Collector may only be run on-demand, for example for a live console.
		/// </summary>
		OnDemandOnly = 1,
		/// <summary>
		/// Collector is run periodically based on a schedule.
		/// </summary>
		Periodic = 2,
		/// <summary>
		/// Collector is typically run due to an event, but may be run periodically to ensure data is flowing.
		/// </summary>
		EventBased = 3,
		/// <summary>
		/// Collector is run over a time window, and its data is kept like that of a periodic collector.
		/// </summary>
		Temporal = 4,

		/// <summary>
		/// Collected only when the system asks for it.
		/// </summary>
		System,

		SystemOrAPIRequested,

		TechHubDTC,

		OnCollection,

		/// <summary>
		/// Collected while an administrator enables it.
		/// </summary>
		Admin,

		Passive,

		Manual,

		Ephemeral,

		/// <summary>
		/// Collector is run periodically and on demand.
		/// </summary>
		Both,

		/// <summary>
		/// Same as <see cref="EventBased"/>.
		/// </summary>
		Event = EventBased,

		/// <summary>
		/// Same as <see cref="OnDemandOnly"/>.
		/// </summary>
		Demand = OnDemandOnly,

		/// <summary>
		/// Same as <see cref="OnDemandOnly"/> (the workflow manager's name).
		/// </summary>
		OnDemand = OnDemandOnly,

		/// <summary>
		/// Collected when a report asks for it.
		/// </summary>
		Report
	}
	/// <summary>
	/// Describes the nature of a datatype's changeability
	/// </summary>
	public enum Volatility
	{
		/// <summary>
		/// Data tends to never change, for example a hard drive serial number
		/// </summary>
		Nonvolatile = 1,
		/// <summary>
		/// Data usually does not change, but may change at given times, for a bios setting
		/// </summary>
		Changeable = 2,
		/// <summary>
		/// Data changes regularly, or is just point-in-time data
		/// </summary>
		Volatile = 3
	}
	/// <summary>
	/// Trigger is used beyond scheduling. A collection dependency rule that asks for
	/// HistoricalPeriodic retrieval fails validation unless the datatype's metadata reports
	/// Periodic. The enums here start at 1, so a zero value from default or an unset field matches
	/// no defined member.
	/// </summary>
	public interface ICollectionDatatypeMetadata : IDatatypeMetadata
	{
		/// <summary>
		/// Gets an enumeration of <see cref="CollectionTrigger"/> that indicates how a collector is expected to be triggered
		/// </summary>
		CollectionTrigger Trigger { get; }
		/// <summary>
		/// The default interval to collect this data at
		/// </summary>
		TimeSpan DefaultCollectionInterval { get; }
		/// <summary>
		/// The shortest interval that this data should be collected at
		/// </summary>
		TimeSpan ShortestCollectionInterval { get; }
		/// <summary>
		/// How changeable this data is
		/// </summary>
		Volatility Volatility { get; }
	}
}
