/*
 * Reads the MMFSdk configuration section, binding it into an MMFSdk object on every call. It
 * exposes the mock and plugin flags, and projects each method and model entry into one Method or
 * Model. A missing section or value gives false for the flags and an empty sequence for the lists.
 * InitializeSettings instead binds the same section onto a new MMFSdkOptions instance.
 */
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks.Options
{
    public class MMFSdkOptions
    {
        /// <summary>
        /// Get returns null for an absent section, so the null-conditional chain falls through to
        /// false.
        /// </summary>
        public static Boolean IsMockEnabled(IConfiguration configuration)
            => configuration.GetSection(nameof(MMFSdk))?.Get<MMFSdk>()?.MockEnabled ?? false;
        public static Boolean IsPluginBasedServer(IConfiguration configuration)
            => configuration.GetSection(nameof(MMFSdk))?.Get<MMFSdk>()?.IsPluginBasedServer ?? false;

        /// <summary>
        /// To Get IEnumerable Methods Array.
        /// </summary>
        /// <returns>IEnumerable Methods Array</returns>
        public static IEnumerable<Method> GetSdkMethodsArray(IConfiguration configuration)
            => configuration.GetSection(nameof(MMFSdk))?.Get<MMFSdk>()?.Methods?.SelectMany(m => new[]
            {
                new Method(m.MethodName,m.Interface, m.Returns),
            }) ?? Enumerable.Empty<Method>();

        /// <summary>
        /// To Get IEnumerable Models Array.
        /// </summary>
        /// <returns>IEnumerable Models Array</returns>
        public static IEnumerable<Model> GetSdkModelsArray(IConfiguration configuration)
            => configuration.GetSection(nameof(MMFSdk))?.Get<MMFSdk>()?.Models?.SelectMany(m => new[]
            {
                new Model(m.Interface, m.MethodName, m.Returns),
            }) ?? Enumerable.Empty<Model>();

        public static MMFSdkOptions InitializeSettings(IConfiguration configuration)
        {
            MMFSdkOptions policyOptions = new MMFSdkOptions();

            configuration.Bind(nameof(MMFSdk), policyOptions);
            return policyOptions;
        }
    }
}
