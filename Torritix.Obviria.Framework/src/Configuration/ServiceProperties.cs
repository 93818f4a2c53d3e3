namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// The update service's own settings (its state among them), read through the provider that ConfigManager names for it.
    /// </summary>
    public class ServiceProperties
    {
    }
}
