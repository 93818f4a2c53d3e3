namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What a plugin is for.
    /// </summary>
    public enum Category
    {
        None,
        Communication,
        Endpoint,
    }
}
