
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines the parameters passed to a DACI function's SetParameters.
    /// </summary>
    public interface IBaseDaciParameters
    {
    }
}
