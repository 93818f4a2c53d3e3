using System.Collections;
using Torritix.DTM.Workflow.Polymorfic;

namespace Torritix.DTM.Workflow.Helpers;

/// <summary>
/// Decides whether a workflow property is set: not null, a polymorphic value holding an option or
/// a non-null value, a non-blank string, or a collection with at least one item.
/// </summary>
internal static class PropertyValidator
{
    public static bool IsDefined(object? value)
    {
        return value switch
        {
            null => false,
            IPolymorphicValue polymorphicValue => polymorphicValue.IsDefined(),
            string text => !string.IsNullOrWhiteSpace(text),
            ICollection collection => collection.Count > 0,
            IEnumerable enumerable => enumerable.GetEnumerator().MoveNext(),
            _ => true
        };
    }
}
