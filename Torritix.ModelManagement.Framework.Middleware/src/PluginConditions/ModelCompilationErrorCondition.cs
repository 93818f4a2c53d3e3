/*
 * Declares a model compilation error condition, a ModelErrorCondition subtype with no members of
 * its own.
 */
using Torritix.Client.Framework.Common.PluginConditions;

namespace Torritix.ModelManagement.Framework.Middleware.PluginConditions
{
    public class ModelCompilationErrorCondition : ModelErrorCondition
    {
    }
}
