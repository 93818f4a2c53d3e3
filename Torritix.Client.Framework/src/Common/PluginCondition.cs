namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The condition that a plugin is in (created, initializing, started, running, stopped or in error),
    /// with a message that says why.
    /// </summary>
    public abstract class PluginCondition
    {
        protected PluginCondition(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString() => Message;
    }
}
