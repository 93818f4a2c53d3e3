namespace Torritix.TechHub.Metadata.Interfaces
{
	using System;
	using Torritix.TechHub.Sdk.Metadata;

	/// <summary>
	/// An alerter computed alert will use
	/// </summary>
	public enum AlertType {
		/// <summary>
		/// Computed alerts retrieve data from an analyzer, and evaluate the analysis.
		/// They are usually generated once a day or once per retrieval, and can retrieve data from a previous day.
		/// </summary>
		Computed = 1,
		/// <summary>
		/// Realtime alerts are always generated based on the latest metrics, and can not generate alerts older data.
		/// They are operating at a rate equal to or faster than a console gets real time updates.
		/// </summary>
		RealTime = 2,
		/// <summary>
		/// Local alerts stay on the device: the analytics data manager also returns those that the
		/// alert manager saved when a client asks for its alerts.
		/// </summary>
		LocalAlert = 3,
		/// <summary>
		/// Same as <see cref="RealTime"/> (the workflow manager's name for the alerts it monitors).
		/// </summary>
		Event = RealTime,
	}
	/// <summary>
	/// Member interface for alert datatypes, to specify rules necessary for retrievals
	/// </summary>
	public interface IDependencyRules {
		/// <summary>
		/// Gets a list of dependency rules for an alert
		/// </summary>
		System.Collections.Generic.IEnumerable<DependencyRulesBase> DependencyRules { get; }
	}
	/// <summary>
	/// Defines metadata for an alert datatype
	/// </summary>
	public interface IAlertDatatypeMetadata : IDatatypeMetadata, IDependencyRules {
		/// <summary>
		/// Gets the type that defines the parameters needed for this alert.
		/// </summary>
		System.Type AlertParametersType { get; }
		/// <summary>
		/// Gets the default alert paramters for this alert type
		/// </summary>
		IAlertParameters DefaultAlertParameters { get; }
		/// <summary>
		/// Gets the alert type identification
		/// </summary>
		AlertType AlertType { get; }
	}
}
