namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// The interfaces of a plugin that the agent hands on to the plugins that require it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PublishedInterfaceAttribute : Attribute
    {
        public PublishedInterfaceAttribute(params Type[] types)
        {
            Types = types;
        }

        public Type[] Types { get; }
    }
}
