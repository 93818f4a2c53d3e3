/*
 * Declares the model error condition, a PluginErrorCondition subtype that other model error
 * conditions derive from.
 */
using Torritix.Client.Framework.Common.PluginConditions;

namespace Torritix.ModelManagement.Framework.Middleware.PluginConditions
{
    public class ModelErrorCondition : PluginErrorCondition
    {
    }
}
