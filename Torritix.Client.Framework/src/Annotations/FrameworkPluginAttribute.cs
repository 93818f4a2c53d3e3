namespace Torritix.Client.Framework.Annotations
{
    /// <summary>
    /// Marks a base class whose subclasses are plugins of the framework.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FrameworkPluginAttribute : Attribute
    {
    }
}
