namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// Indexes of the first element, such as the first table of a data set.
/// </summary>
internal static class ArrayIndexConstants
{
    public const int ZeroIndex = 0;
}
