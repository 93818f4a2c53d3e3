namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class PluginStoppedCondition : PluginCondition
    {
        public PluginStoppedCondition() : base("Stopped")
        {
        }
    }
}
