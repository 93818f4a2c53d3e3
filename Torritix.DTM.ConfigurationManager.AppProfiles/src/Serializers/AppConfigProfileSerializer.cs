/*
 * Turns AppConfigProfile objects into JSON text and back through one Newtonsoft serializer that
 * the constructor builds from shared settings. Both directions log any failure and rethrow it
 * wrapped in AppConfigProfileSerializerException, so callers see one exception type for unreadable
 * data. Deserialization also rejects results that are null or lack a telemetry profile.
 */
using Torritix.DTM.Common.AppProfiles.Exceptions;
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.DTM.ConfigurationManager.AppProfiles.Serializers.Converters;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Serializers
{
    internal class AppConfigProfileSerializer : IAppConfigProfileSerializer
    {
        private readonly IDtpLog _logger;
        private readonly JsonSerializer _jsonSerializer;
        /// <summary>
        /// Enums are read and written by name, ClientAppId values go through the custom converter,
        /// and on write any property equal to its type's default is left out.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter(), new ClientAppIdConverter() },
            DefaultValueHandling = DefaultValueHandling.Ignore,
        };

        public AppConfigProfileSerializer(IDtpLog logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _jsonSerializer = JsonSerializer.CreateDefault(_jsonSerializerSettings);
        }

        /// <summary>
        /// Converts a json string into a <see cref="AppConfigProfile"/>
        /// </summary>
        /// <param name="json"></param>
        /// <returns><see cref="AppConfigProfile"/></returns>
        /// <exception cref="AppConfigProfileSerializerException"></exception>
        public AppConfigProfile Deserialize(string json)
        {
            // Runs before the try block, so null, empty or whitespace input surfaces as an
            // ArgumentException rather than the wrapped serializer exception.
            ArgumentException.ThrowIfNullOrWhiteSpace(json, nameof(json));

            try
            {
                _logger.Trace($"Parsing {nameof(AppConfigProfile)}: {json}");

                using var sr = new StringReader(json);
                using var jsonReader = new JsonTextReader(sr);

                var target = _jsonSerializer.Deserialize<AppConfigProfile>(jsonReader);
                // A JSON null literal, or a TelemetryConfigProfile explicitly set to null, lands
                // here; the exception thrown is caught below and wrapped like any parse error.
                if (target?.TelemetryConfigProfile == null)
                    throw new JsonSerializationException($"{nameof(AppConfigProfile)} deserialization returned null.");

                // Logs at most the first 64 characters: a 200-character input logs 64 plus an
                // ellipsis, and a 10-character input logs all 10 plus an ellipsis.
                _logger.Trace($"Successfully parsed {nameof(AppConfigProfile)}: {json[..Math.Min(64, json.Length)]}...");
                return target;
            }
            catch (Exception ex)
            {
                // Every exception from the try block, including the null-result check above, is
                // logged and rethrown with the original as the inner exception.
                const string failureMessage = $"An exception has been encountered while trying to deserialize the given json to {nameof(AppConfigProfile)}.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileSerializerException(failureMessage, ex);
            }
        }

        /// <summary>
        /// Converts a <see cref="AppConfigProfile"/> into a json string.
        /// </summary>
        /// <param name="appConfigProfile"></param>
        /// <returns>Json string of <paramref name="appConfigProfile"/></returns>
        /// <exception cref="AppConfigProfileSerializerException"></exception>
        public string Serialize(AppConfigProfile appConfigProfile)
        {
            try
            {
                using var sw = new StringWriter();
                using var jsonWriter = new JsonTextWriter(sw);

                _jsonSerializer.Serialize(jsonWriter, appConfigProfile);

                return sw.ToString();
            }
            catch (Exception ex)
            {
                const string failureMessage = $"An exception has been encountered while trying to serialize the given {nameof(AppConfigProfile)}.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileSerializerException(failureMessage, ex);
            }
        }
    }
}
