/*
 * Pairs a value that provides constraint values with its float score.
 */
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware
{
    public record Resolved<T>(T Value, float Score)
        where T : IProvideConstraintValues
    { }
}
