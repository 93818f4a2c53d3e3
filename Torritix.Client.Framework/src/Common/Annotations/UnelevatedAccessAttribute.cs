namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// On a plugin class: every interface that it publishes may also be used by unelevated agents.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class UnelevatedAccessAttribute : Attribute
    {
    }
}
