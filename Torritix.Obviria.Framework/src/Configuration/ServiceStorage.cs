namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// Where the update service keeps its settings.
    /// </summary>
    public static class ServiceStorage
    {
        public const string ServiceRegistryStorage = @"HKEY_LOCAL_MACHINE\SOFTWARE\Torritix\UpdateService\Service\";
    }
}
