namespace Torritix.Client.Framework.Common.PluginSource
{
    /// <summary>
    /// A source of assemblies that hold plugins of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class PluginSource<T>
    {
        protected PluginSource(ILog log, Type pluginType)
        {
            Log = log;
            PluginType = pluginType;
        }

        protected ILog Log { get; }

        public Type PluginType { get; }

        protected abstract IEnumerable<FileInfo> GetAssemblies();
    }
}
