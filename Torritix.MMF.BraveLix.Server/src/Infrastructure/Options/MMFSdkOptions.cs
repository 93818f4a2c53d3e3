/*
 * Reads the "MMFSdk" configuration section into flags and method and model lists. Each static
 * helper binds the section afresh on every call, and each treats a missing section as false or as
 * an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Server.Infrastructure.Options
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class MMFSdkOptions
    {

        public static bool IsMockEnabled(IConfiguration configuration)
        {
            // Get returns null when the section has no values, and the null check turns that into
            // false.
            var mmfSdk = configuration.GetSection("MMFSdk")?.Get<MMFSdk>();
            return mmfSdk != null && mmfSdk.MockEnabled;
        }

        public static bool IsPluginBasedServer(IConfiguration configuration)
        {
            var mmfSdk = configuration.GetSection("MMFSdk")?.Get<MMFSdk>();
            return mmfSdk != null && mmfSdk.IsPluginBasedServer;
        }

        public static IEnumerable<Method> GetSdkMethodsArray(IConfiguration configuration)
        {
            var mmfSdk = configuration.GetSection("MMFSdk")?.Get<MMFSdk>();
            // Each configured entry yields exactly one Method, in configuration order; a null
            // Methods list gives an empty array.
            return mmfSdk?.Methods?.SelectMany(m => new[] { new Method(m.MethodName, m.Interface, m.Returns) }) ?? Array.Empty<Method>();
        }
        public static IEnumerable<Model> GetSdkModelsArray(IConfiguration configuration)
        {
            var mmfSdk = configuration.GetSection("MMFSdk")?.Get<MMFSdk>();
            return mmfSdk?.Models?.SelectMany(m => new[] { new Model(m.Interface, m.MethodName, m.Returns) }) ?? Array.Empty<Model>();
        }

        public static MMFSdkOptions InitializeSettings(IConfiguration configuration)
        {
            MMFSdkOptions config = new MMFSdkOptions();
            // nameof yields the string "MMFSdk", the same section the other helpers read.
            configuration.Bind(nameof(MMFSdk), config);
            return config;
        }
    }
}
