namespace Torritix.Client.Framework.Common.Uris
{
    public static class KnownPaths
    {
        /// <summary>
        /// The TechHub service's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string DTHRegistryPath = @"SOFTWARE\Torritix\TechHub";
    }
}
