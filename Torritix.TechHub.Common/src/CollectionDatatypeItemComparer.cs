/*
 * Compares collection datatype items by one named property, read through reflection, using that
 * value's own equality and hash code.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

namespace Torritix.TechHub.Common;

public class CollectionDatatypeItemComparer<T>(string property) : IEqualityComparer<ICollectionDatatypeItem>
{
    /// <summary>
    /// The property is resolved once at construction, so an unknown name fails immediately rather
    /// than on the first comparison.
    /// </summary>
    private readonly MethodInfo _getter = typeof(ICollectionDatatypeItem).GetProperty(property)?.GetGetMethod()
                                          ?? throw new ArgumentException("Unknown property " + property);

    public bool Equals(ICollectionDatatypeItem? x, ICollectionDatatypeItem? y)
    {
        var propertyX = (T)this._getter.Invoke(x, null)!;
        var propertyY = (T)this._getter.Invoke(y, null)!;

        return propertyX.Equals(propertyY);
    }

    /// <summary>
    /// Hashes the same property value that Equals compares, so equal items share a hash.
    /// </summary>
    public int GetHashCode([DisallowNull] ICollectionDatatypeItem obj) => ((T)this._getter.Invoke(obj, null)!).GetHashCode();
}
