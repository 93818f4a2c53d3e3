namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// How the conditions of a data store read combine: all of them must hold.
/// </summary>
internal static class CriteriaMatchOperator
{
    public const string All = "AND";
}
