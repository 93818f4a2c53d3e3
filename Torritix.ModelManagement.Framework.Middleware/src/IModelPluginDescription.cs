using System.Threading;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents an interface that can be implemented to allow the <see cref="ModelManager"/> to identify
    /// the plugin characteristics and behavior. 
    /// </summary>
    public interface IModelPluginDescription
    {
        /// <summary>
        /// Gets the ModelPluginInfo - used in component configuration files. The ModelPluginInfo describes the characteristics and the ModelInfo within
        /// the plugin. The default plugin may only contain one ModelInfo, however, this interface supports multiple ModelInfos per plugin.
        /// </summary>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="ValueTask{ModelPluginInfo}"/> that is as soon as the result completes and the resultant plugin (i.e <see cref="ValueTask{ModelPluginInfo}.Result"/>)</returns>
        ValueTask<ModelPluginInfo> GetModelPluginInfoAsync (CancellationToken ct);
    }
}
