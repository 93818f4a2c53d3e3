/*
 * Declares a model uninitializing condition, a PluginRunningCondition subtype with no members of
 * its own.
 */
using Torritix.Client.Framework.Common.PluginConditions;

namespace Torritix.ModelManagement.Framework.Middleware.PluginConditions
{
    public class ModelUninitializingCondition : PluginRunningCondition
    {
    }
}
