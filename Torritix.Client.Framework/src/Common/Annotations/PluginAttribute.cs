using Torritix.Client.Framework.Common.Platform;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Marks a class that an agent creates as a plugin. The id is the plugin's GUID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string id, string name, PluginOrderGroupType orderGroup = PluginOrderGroupType.Any, string version = null)
        {
            Id = id;
            Name = name;
            OrderGroup = orderGroup;
            Version = version;
        }

        public string Id { get; }

        public string Name { get; }

        public string Version { get; set; }

        public string Description { get; set; }

        public PluginOrderGroupType OrderGroup { get; set; }

        public Category Category { get; set; }

        /// <summary>
        /// The platform family and OS that the plugin is written for.
        /// </summary>
        public Family CheckPlatformFamily { get; set; }

        public OS CheckPlatformOS { get; set; }
    }
}
