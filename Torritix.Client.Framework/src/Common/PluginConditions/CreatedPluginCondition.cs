namespace Torritix.Client.Framework.Common.PluginConditions
{
    public class CreatedPluginCondition : PluginCondition
    {
        public CreatedPluginCondition() : base("Created")
        {
        }
    }
}
