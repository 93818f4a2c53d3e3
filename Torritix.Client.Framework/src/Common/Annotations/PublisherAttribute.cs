namespace Torritix.Client.Framework.Common.Annotations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PublisherAttribute : Attribute
    {
        public string Name { get; set; }

        public string Website { get; set; }

        public string Support { get; set; }
    }
}
