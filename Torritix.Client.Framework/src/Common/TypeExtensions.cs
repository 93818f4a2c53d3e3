using System.Reflection;

namespace Torritix.Client.Framework.Common
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The attribute of the type's property of that name, or null where the property or the attribute is missing.
        /// </summary>
        public static T GetPropertyAttribute<T>(this Type type, string propertyName) where T : Attribute =>
            type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)?.GetCustomAttribute<T>();

        /// <summary>
        /// The constructor arguments of each attribute of that type on the type (params arrays spread out),
        /// read from metadata, so that it works on types of a metadata load context too.
        /// </summary>
        public static IEnumerable<object> GetCustomAttributesConstructorValues<T>(this Type type) where T : Attribute =>
            type.GetCustomAttributesData()
                .Where(a => a.AttributeType.FullName == typeof(T).FullName)
                .SelectMany(a => a.ConstructorArguments)
                .SelectMany(arg => arg.Value is IEnumerable<CustomAttributeTypedArgument> items ? items.Select(i => i.Value) : new[] { arg.Value })
                .ToList();
    }
}
