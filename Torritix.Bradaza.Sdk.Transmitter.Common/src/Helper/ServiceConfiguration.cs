/*
 * Loads the service domain and web-service endpoint from a JSON resource embedded in this assembly
 * into static properties. ReadServiceEndpoint has to run before those properties are read, or they
 * return null.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public class ServiceConfiguration
    {
        public static string DomainName { get; private set; }

        private static string _webSvcEndPoint;
        public static string WebSvcEndPoint
        {
            private set => _webSvcEndPoint = value;
            get
            {
                if (!string.IsNullOrWhiteSpace(_webSvcEndPoint) && !_webSvcEndPoint.EndsWith("/"))
                    _webSvcEndPoint += "/";

                return _webSvcEndPoint;
            }
        }

        public static void ReadServiceEndpoint()
        {
            var service = ReadEndpoint();

            WebSvcEndPoint = service.WebSvcEndPoint;

            DomainName = service.DomainName;
        }

        private static ServiceEndpoint ReadEndpoint()
        {
            try
            {
                // Takes whichever manifest resource name comes last. With no resources at all,
                // Last() throws and the catch below rewraps that exception.
                var resourceName = Assembly.GetExecutingAssembly()?.GetManifestResourceNames()?.Last();
                if (resourceName == null)
                    throw new Exception("Endpoint config file not found.");

                using (Stream stream = Assembly.GetExecutingAssembly()?.GetManifestResourceStream(resourceName))
                {
                    if (stream == null)
                        return null;

                    using (var srAZConfig = new StreamReader(stream))
                    {
                        var result = JsonConvert.DeserializeObject<ServiceEndpoint>(srAZConfig.ReadToEnd());

                        // Both fields must be non-blank; a blank DomainName reaches the caller as
                        // "Failed to read the endpoint config: Service endpoint can not be empty."
                        if (result == null || string.IsNullOrWhiteSpace(result.DomainName) || string.IsNullOrWhiteSpace(result.WebSvcEndPoint))
                            throw new Exception("Service endpoint can not be empty.");

                        return result;
                    }
                }
            }
            catch(Exception ex)
            {
                SDKLogger.Error("Failed to read the endpoint config.", ex, LoggerComponentName.TXSDK);
                // The full exception is logged just above; the rethrown one carries only its
                // message, without the inner exception or its stack.
                throw new Exception("Failed to read the endpoint config: " + ex.Message);
            }
        }
    }
}
