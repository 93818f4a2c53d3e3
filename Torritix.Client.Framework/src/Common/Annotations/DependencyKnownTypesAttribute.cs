namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// The plugin interfaces that a plugin looks up at run time, besides those it requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DependencyKnownTypesAttribute : Attribute
    {
        public DependencyKnownTypesAttribute(params Type[] types)
        {
            Types = types;
        }

        public Type[] Types { get; }
    }
}
