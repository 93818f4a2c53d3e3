namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The conjunctions that join the conditions of a data store read.
/// </summary>
internal static class ConditionalOperator
{
    public const string AND = "AND";
    public const string OR = "OR";
}
