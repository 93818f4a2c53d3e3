namespace Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

/// <summary>
/// Exposes methods to retrieve constraint values for a given constraint identifier.
/// </summary>
public interface IProvideConstraintValues
{
    /// <summary>
    /// Gets the list of constraint identifiers supported by this plugin.
    /// </summary>
    ValueTask<IReadOnlyList<ConstraintId>> GetConstraintsAsync(CancellationToken ct);

    /// <summary>
    /// Gets the <see cref="IConstraintValue" /> associated with the specified
    /// <see cref="ConstraintId" />. Returns <c>null</c> if no matching value exists.
    /// </summary>
    /// <param name="constraintId">The constraint to look up.</param>
    /// <param name="ct">The cancellation token.</param>
    ValueTask<IConstraintValue?> GetConstraintValueAsync(ConstraintId constraintId, CancellationToken ct);
}
