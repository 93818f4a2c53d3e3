namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// An identifier computed from collected system data; ToString gives the identifier.
    /// </summary>
    public interface IUniqueIdentifier
    {
        /// <summary>
        /// Collects the system data again and recomputes the identifier.
        /// </summary>
        void Refresh();

        /// <summary>
        /// The exact text the identifier is computed from.
        /// </summary>
        string InputCriteria();
    }
}
