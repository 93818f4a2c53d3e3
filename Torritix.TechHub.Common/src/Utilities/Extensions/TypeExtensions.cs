using System.Reflection;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.Utilities.Extensions;

/// <summary>
/// Reflection over plugin classes: their plugin attribute and the methods that an attribute marks.
/// </summary>
public static class TypeExtensions
{
    private const BindingFlags InstanceMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// The plugin attribute ([Plugin], [DtpPlugin]) declared on the type itself, not inherited;
    /// throws when the type has none.
    /// </summary>
    public static PluginAttribute GetPluginAttribute(this Type type)
    {
        return type.GetCustomAttributes(false).OfType<PluginAttribute>().FirstOrDefault()
            ?? throw new DtpException($"PluginAttribute is not applied to class {type.FullName}");
    }

    /// <summary>
    /// The instance methods, public or not, that carry the attribute.
    /// </summary>
    public static IEnumerable<MethodInfo> GetMethodsWithAttribute<TAttribute>(this Type type)
        where TAttribute : Attribute
    {
        return type.GetMethods(InstanceMethods).Where(method => method.IsDefined(typeof(TAttribute), false));
    }

    /// <summary>
    /// The instance methods, public or not, that carry the attribute, each with the attribute.
    /// </summary>
    public static IEnumerable<(MethodInfo, TAttribute)> GetMethodsAndAttribute<TAttribute>(this Type type)
        where TAttribute : Attribute
    {
        return from method in type.GetMethods(InstanceMethods)
               from attribute in method.GetCustomAttributes<TAttribute>(false)
               select (method, attribute);
    }
}
