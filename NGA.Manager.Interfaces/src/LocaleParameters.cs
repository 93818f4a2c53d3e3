using System.Globalization;

namespace NGA.Manager.Interfaces;

/// <summary>
/// Parameters of a notification in its default language and per culture.
/// </summary>
public class LocaleParameters<T>
{
    public T DefaultParameters { get; set; } = default!;

    public Dictionary<CultureInfo, T> LocalizedParameters { get; set; } = new();
}
