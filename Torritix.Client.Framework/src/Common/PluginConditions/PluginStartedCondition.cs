namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class PluginStartedCondition : PluginCondition
    {
        public PluginStartedCondition() : base("Started")
        {
        }
    }
}
