namespace Torritix.TechHub.Common;

/// <summary>
/// Flavor of a datatype, i.e., collection, analysis, or alert.
/// </summary>
public enum DatatypeFlavor
{
    /// <summary>
    /// None.
    /// </summary>
    None = 0,

    /// <summary>
    /// Collection.
    /// </summary>
    Collection,

    /// <summary>
    /// Analysis.
    /// </summary>
    Analysis,

    /// <summary>
    /// Alert.
    /// </summary>
    Alert,
}
