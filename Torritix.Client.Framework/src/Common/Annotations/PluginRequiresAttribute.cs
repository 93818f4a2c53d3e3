namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Names a plugin, by its GUID, that must be created before this one; its published interfaces are
    /// handed to this plugin's constructor. With AllowDynamicResolving the plugin is created even when
    /// the required one is not there, and the interfaces of its constructor are asked of the dynamic resolvers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class PluginRequiresAttribute : Attribute
    {
        public PluginRequiresAttribute()
        {
        }

        public PluginRequiresAttribute(string id, string version)
        {
            Id = id;
            Version = version;
        }

        public string Id { get; set; }

        public string Version { get; set; }

        public bool AllowDynamicResolving { get; set; }
    }
}
