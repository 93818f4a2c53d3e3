namespace Torritix.TechHub.Metadata.Interfaces
{
	using Torritix.TechHub.Sdk.Common;
	using Torritix.TechHub.Sdk.Metadata;

	/// <summary>
	/// Defines the type of an analysis
	/// </summary>
	public enum AnalysisType {
		/// <summary>
		/// A custom defined analysis
		/// </summary>
		Custom = 1,
		/// <summary>
		/// A daily analysis
		/// </summary>
		Daily = 2,
		/// <summary>
		/// A weekly analysis
		/// </summary>
		Weekly = 3,
		/// <summary>
		/// A monthly analysis
		/// </summary>
		Monthly = 4,
		/// <summary>
		/// An analysis item that only carries an alert's action; the analytics data manager
		/// stores it but streams it to no subscriber
		/// </summary>
		AlertAction = 5,
	}
}
