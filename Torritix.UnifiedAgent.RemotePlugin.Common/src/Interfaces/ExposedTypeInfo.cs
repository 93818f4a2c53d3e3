namespace Torritix.UnifiedAgent.RemotePlugin.Interfaces
{
    /// <summary>
    /// An interface that a published plugin exposes, the interfaces that it derives from, and whether
    /// unelevated agents may use it.
    /// </summary>
    public class ExposedTypeInfo
    {
        public string ExposedType { get; set; }

        public List<string> ParentTypes { get; set; } = new List<string>();

        public bool AllowUnelevated { get; set; }
    }
}
