/*
 * Represents a two-part major.minor interface version that can be built from numbers or parsed
 * from text such as "2.5". Versions are ordered by the major part first and by the minor part only
 * on a tie. Both parts must be non-negative. Create and Parse also reject 0.0, while the JSON
 * constructor does not check for it.
 */
using System.Text.RegularExpressions;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces;

public partial record InterfaceVersion : IComparable<InterfaceVersion>
{
    public int Major { get; private init; }
    public int Minor { get; private init; }

    [JsonConstructor]
    protected InterfaceVersion(int major, int minor)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(major, nameof(major));
        ArgumentOutOfRangeException.ThrowIfNegative(minor, nameof(minor));
        Major = major;
        Minor = minor;
    }

    public static InterfaceVersion Create(int major, int minor)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(major, nameof(major));
        ArgumentOutOfRangeException.ThrowIfNegative(minor, nameof(minor));

        if (major == 0 && minor == 0) throw new ArgumentException("Version cannot be 0.0");
        return new InterfaceVersion(major, minor);
    }

    public static InterfaceVersion Parse(string version)
    {
        // The anchored pattern admits only digits, a dot and digits, so "1.2.3", " 1.2" or "v1.2"
        // fail; a digit run too large for int makes int.Parse throw.
        Match match = _modelVersionParseRegex().Match(version);
        if (match == null || !match.Success)
        {
            throw new InvalidOperationException($"Invalid model version {version}");
        }
        int major = int.Parse(match.Groups[1].Value);
        int minor = int.Parse(match.Groups[2].Value);
        return InterfaceVersion.Create(major, minor);
    }

    #region IComparable

    /// <summary>
    /// For example 2.0 ranks above 1.9 because Major decides first; a null argument throws rather
    /// than sorting first.
    /// </summary>
    public int CompareTo(InterfaceVersion? other)
    {
        ArgumentNullException.ThrowIfNull(other);

        if (Major < other.Major) return -1;
        if (Major > other.Major) return 1;
        if (Minor < other.Minor) return -1;
        if (Minor > other.Minor) return 1;
        return 0;
    }
    #endregion

    #region Regexes

    [GeneratedRegex(@"^(\d+)\.(\d+)$")]
    private static partial Regex _modelVersionParseRegex();

    #endregion
}
