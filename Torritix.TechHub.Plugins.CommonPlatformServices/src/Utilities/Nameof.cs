namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Names written into the messages of native call failures.
    /// </summary>
    internal static class Nameof
    {
        public const string PluginName = nameof(CommonPlatformServices);
        public const string DbUtilApiInvoker = nameof(DbUtilApiInvoker);
        public const string ReadCpuMmio32 = nameof(ReadCpuMmio32);
        public const string ReadCpuMmio64 = nameof(ReadCpuMmio64);
    }
}
