namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class PluginInitializingCondition : PluginCondition
    {
        public PluginInitializingCondition() : base("Initializing")
        {
        }
    }
}
