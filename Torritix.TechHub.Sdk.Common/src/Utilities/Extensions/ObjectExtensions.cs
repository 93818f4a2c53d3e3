namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class ObjectExtensions
{
    /// <summary>
    /// Runs the action on the object, to fill in what its initializer cannot, and returns the object.
    /// </summary>
    public static T With<T>(this T value, Action<T> action)
    {
        action(value);
        return value;
    }
}
