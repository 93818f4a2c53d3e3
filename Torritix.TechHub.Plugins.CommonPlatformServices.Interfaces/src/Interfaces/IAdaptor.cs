namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Interface for Adapter.
    /// </summary>
    public interface IAdaptor
    {
        /// <summary>
        /// Gets the Adapter Id
        /// </summary>
        /// <returns>
        /// The Adapter Id
        /// </returns>
        ushort GetId();

        /// <summary>
        /// Gets the Adapter DC (DC_BATT_IN)Rating
        /// </summary>
        /// <returns>
        /// The Adapter DC(DC_BATT_IN) Rating
        /// </returns>
        ushort GetDesignPower();
    }
}
