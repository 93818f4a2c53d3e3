/*
 * Declares one method that returns operating system details as an OperatingSystemInfoEx.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// IOperatingSystemInfoRetriever.
    /// </summary>
    public interface IOperatingSystemInfoRetriever
    {
        OperatingSystemInfoEx GetOperatingSystemInfo();
    }
}
