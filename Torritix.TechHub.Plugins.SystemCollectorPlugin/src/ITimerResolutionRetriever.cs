/*
 * SystemInformationRetriever stores this value as TimerResolutionInNS, null included.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// ITimerResolutionRetriever.
    /// </summary>
    public interface ITimerResolutionRetriever
    {
        uint? GetTimerResolution();
    }
}
