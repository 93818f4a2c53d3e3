namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The settings sections of an application, each read as an object of its own type.
    /// </summary>
    public interface IApplicationSettings
    {
        /// <summary>
        /// The section named after the type, or null where there is none.
        /// </summary>
        T GetSettings<T>() where T : class;
    }
}
