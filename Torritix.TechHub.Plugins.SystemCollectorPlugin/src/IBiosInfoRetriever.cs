/*
 * Declares one method that returns the collected BIOS details as a BiosInfoEx.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// IBiosInfoRetriever.
    /// </summary>
    public interface IBiosInfoRetriever
    {
        BiosInfoEx GetBiosInfo();
    }
}
