
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Marks a register-access view (TAPP) that ICommonPlatformServices.GetTapp can serve.
    /// </summary>
    public interface ITappMarker
    {
    }
}
