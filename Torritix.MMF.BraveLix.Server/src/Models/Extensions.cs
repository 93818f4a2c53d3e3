namespace Torritix.MMF.BraveLix.Server.Models;

public static class Extensions
{
    /// <summary>
    /// Two dictionaries are equal when both are null, or both hold the same keys with equal values.
    /// </summary>
    public static bool DictionaryEquals<TKey, TValue>(this IDictionary<TKey, TValue>? first, IDictionary<TKey, TValue>? second)
    {
        if (ReferenceEquals(first, second))
            return true;
        if (first is null || second is null || first.Count != second.Count)
            return false;
        foreach (var pair in first)
        {
            if (!second.TryGetValue(pair.Key, out var value) || !Equals(pair.Value, value))
                return false;
        }
        return true;
    }
}
