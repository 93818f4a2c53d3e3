namespace Torritix.TechHub.Metadata.Interfaces
{
	/// <summary>
	/// Marks the parameters an alert is evaluated with; each alert datatype names its own parameters type
	/// (see <see cref="IAlertDatatypeMetadata.AlertParametersType"/>).
	/// </summary>
	public interface IAlertParameters {
	}
}
