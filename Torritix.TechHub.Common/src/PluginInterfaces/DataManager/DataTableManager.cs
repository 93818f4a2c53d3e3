namespace Torritix.TechHub.Common.PluginInterfaces.DataManager;

/// <summary>
/// The SQL operators that the <see cref="IDataTable"/> queries take as their conditional and
/// conjunctive operators.
/// </summary>
public static class DataTableManager
{
    /// <summary>
    /// The column equals the parameter's value.
    /// </summary>
    public const string EqualityOperator = "=";

    /// <summary>
    /// Every condition holds.
    /// </summary>
    public const string LogicalOperatorAnd = "AND";
}
