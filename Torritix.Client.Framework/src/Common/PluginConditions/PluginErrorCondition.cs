namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class PluginErrorCondition : PluginCondition
    {
        public PluginErrorCondition() : base("Error")
        {
        }

        public PluginErrorCondition(string message) : base(message)
        {
        }
    }
}
