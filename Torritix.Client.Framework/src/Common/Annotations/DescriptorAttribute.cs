namespace Torritix.Client.Framework.Common.Annotations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DescriptorAttribute : Attribute
    {
        public string Description { get; set; }
    }
}
