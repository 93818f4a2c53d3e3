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
        }

        protected ILog Log { get; }

        protected abstract IEnumerable<FileInfo> GetAssemblies();

        internal IEnumerable<FileInfo> Assemblies() => GetAssemblies();
    }
}
