namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// The comparisons that a data store read or delete applies to a column's value.
/// </summary>
internal static class ValueComparisonOperator
{
    public new const string Equals = "=";
    public const string GreaterThanOrEqual = ">=";
    public const string LessThanOrEqual = "<=";
}
