namespace Torritix.TechHub.Metadata.Interfaces
{
	using Torritix.TechHub.Sdk.Metadata;

	/// <summary>
	/// Defines metadata for an analysis datatype
	/// </summary>
	public interface IAnalysisDatatypeMetadata : IDatatypeMetadata, IDependencyRules {
	}
}
