using Torritix.Client.Framework.Common.Annotations;

namespace Torritix.TechHub.Common.Attributes;

/// <summary>
/// Marks a TechHub (DTP) plugin class. It is a framework <see cref="PluginAttribute"/>, so the agent
/// finds and creates the class as a plugin, with this id (the plugin's GUID), name and description.
/// Its version is that of the TechHub (DTP) build, unless the attribute gives one.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class DtpPluginAttribute : PluginAttribute
{
    public DtpPluginAttribute(string id, string name, string description = null) : base(id, name)
    {
        Description = description;
        Version = typeof(DtpPluginAttribute).Assembly.GetName().Version?.ToString();
    }
}
