using Torritix.ModelManagement.Framework.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Resolves Constraints for a Model
    /// </summary>
    public interface IModelResolution
    {
        /// <summary>
        /// Resolves Required Constraints for the given list of Models.
        /// </summary>
        /// <typeparam name="T">An IDynamicCapabilities</typeparam>
        /// <param name="constraints">A collection of constraints to resolve over the given IDynamicCapabilities</param>
        /// <param name="choices">A collection of choices (IDynamicCapabilities) that are to be resolved</param>
        /// <param name="comparer">An equality comparer for T</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="Task{List{T}}"/> that represents the resolved result, once awaited.</returns>
        Task<List<Resolved<T>>> ResolveRequiredConstraintsAsync<T> (IEnumerable<IConstraint> constraints,
                                                                 List<T> choices,
                                                                 IEqualityComparer<T> comparer, 
                                                                 CancellationToken ct) where T: IProvideConstraintValues;

        /// <summary>
        /// Resolves Optional Constraints for the given list of Models
        /// </summary>
        /// <typeparam name="T">An IDynamicCapabilities.</typeparam>
        /// <param name="constraints">A collection of constraints to resolve over the given IDynamicCapabilities</param>
        /// <param name="choices">A collection of choices (IDynamicCapabilities) that are to be resolved</param>
        /// <param name="comparer">An equality comparer for T</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="Task{List{T}}"/> that represents the resolved result, once awaited.</returns>
        Task<List<Resolved<T>>> ResolveOptionalConstraintsAsync<T> (IEnumerable<IConstraint> constraints, 
                                                                     List<T> choices, 
                                                                     IEqualityComparer<T> comparer, 
                                                                     CancellationToken ct) where T: IProvideConstraintValues;
    }
}
