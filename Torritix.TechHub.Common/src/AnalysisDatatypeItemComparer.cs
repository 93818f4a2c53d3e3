namespace Torritix.TechHub.Common;

using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;

/// <summary>
/// Compares analysis datatype items by the value of one of their properties.
/// </summary>
/// <typeparam name="T">Datatype of the property used to compare <see cref="IAnalysisDatatypeItem"/> for equality.</typeparam>
public class AnalysisDatatypeItemComparer<T>
    : IEqualityComparer<IAnalysisDatatypeItem>
{
    private readonly MethodInfo _getter;

    public AnalysisDatatypeItemComparer(string property)
    {
        // Only properties declared on IAnalysisDatatypeItem are found, and the name match is
        // case-sensitive. An unknown name fails here, at construction time, not at comparison
        // time.
        var method = typeof(IAnalysisDatatypeItem).GetProperty(property)?.GetGetMethod();
        if (method is null)
        {
            throw new ArgumentException("Unknown property " + property);
        }

        this._getter = method;
    }

    public bool Equals(IAnalysisDatatypeItem? x, IAnalysisDatatypeItem? y)
    {
        // T must be the property's exact type, such as AnalysisId for "AnalysisId", or the cast
        // throws.
        var left = (T)this._getter.Invoke(x, null)!;
        return left.Equals((T)this._getter.Invoke(y, null)!);
    }

    public int GetHashCode([DisallowNull] IAnalysisDatatypeItem obj)
    {
        return ((T)this._getter.Invoke(obj, null)!).GetHashCode();
    }
}
