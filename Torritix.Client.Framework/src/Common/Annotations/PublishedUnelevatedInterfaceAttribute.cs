namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// The interfaces of a plugin that the agent hands on to unelevated callers too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PublishedUnelevatedInterfaceAttribute : Attribute
    {
        public PublishedUnelevatedInterfaceAttribute(params Type[] types)
        {
            Types = types;
        }

        public Type[] Types { get; }
    }
}
