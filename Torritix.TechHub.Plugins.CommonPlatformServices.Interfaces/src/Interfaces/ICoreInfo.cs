/*
 * Reports core status as two nullable properties: a throttling flag and a utilization.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICoreInfo
    {
        bool? ThrottlingStatus { get; }
        uint? Utilization { get; }

    }
}
