/*
 * Declares a model initialized condition, a PluginRunningCondition subtype with no members of its
 * own.
 */
using Torritix.Client.Framework.Common.PluginConditions;

namespace Torritix.ModelManagement.Framework.Middleware.PluginConditions
{
    public class ModelInitializedCondition : PluginRunningCondition
    {
    }
}
