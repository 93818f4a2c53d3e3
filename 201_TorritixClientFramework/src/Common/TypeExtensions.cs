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
    }
}
