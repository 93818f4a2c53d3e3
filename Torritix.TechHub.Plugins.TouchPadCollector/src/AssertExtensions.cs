namespace Torritix.TechHub.Plugins;

using System;

/// <summary>
/// Argument checks that the collector's constructor calls on its registration parameters.
/// </summary>
internal static class AssertExtensions
{
    /// <summary>
    /// Throws <see cref="ArgumentNullException"/> naming <paramref name="name"/> when <paramref name="value"/> is null.
    /// </summary>
    public static void Assert(this object? value, string name)
    {
        ArgumentNullException.ThrowIfNull(value, name);
    }
}
