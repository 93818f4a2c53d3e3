namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// How the agent checks a plugin assembly before it loads it. Every schema but None asks for an
    /// Authenticode signature on the file.
    /// </summary>
    public enum PluginValidationSchema
    {
        None,
        Windows,
        Identity,
        AllowTorritixTrusted,
        DynamicCertThumbprint,
        AccountAndCertificateSubject,
    }
}
