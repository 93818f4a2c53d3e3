namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// A plugin that tells its condition, and when it changes.
    /// </summary>
    public interface IFrameworkPluginConditionNotification
    {
        event EventHandler PluginConditionChangeHandler;

        Task<PluginCondition> CurrentConditionAsync();
    }
}
