using Torritix.Client.Framework.Common;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Sdk.ClientCoreExtensions
{
    public static class PluginManagerExtensions
    {
        /// <summary>
        /// Find the plugins that is the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pluginManager"></param>
        /// <returns></returns>
        public static List<T>? FindPlugins<T>(this IPluginManager pluginManager)
        {
            // A null result from the manager is passed through as null, not turned into an empty
            // list.
            var plugins = pluginManager.FindPluginsByType(typeof(T));
            // Cast throws InvalidCastException if any returned plugin is not a T.
            return plugins?.Cast<T>().ToList();
        }

        /// <summary>
        /// Find a specific plugin.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pluginManager"></param>
        /// <returns></returns>
        public static T? FindPlugin<T>(this IPluginManager pluginManager)
        {
            // We want to unbox so we can return null
            return (T?)pluginManager.FindPluginByType(typeof(T));
        }
    }
}
