namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class PluginRunningCondition : PluginCondition
    {
        public PluginRunningCondition() : base("Running")
        {
        }
    }
}
