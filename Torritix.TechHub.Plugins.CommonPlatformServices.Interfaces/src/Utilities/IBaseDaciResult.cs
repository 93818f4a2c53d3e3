
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines the result returned by a DACI function's GetResult.
    /// </summary>
    public interface IBaseDaciResult
    {
    }
}
