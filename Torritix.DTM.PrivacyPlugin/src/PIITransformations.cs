using System.Security.Cryptography;
using System.Text;

namespace Torritix.DTM.PrivacyPlugin
{
    /// <summary>
    /// Transforms personal values before they leave the device. The one-way transformation is an
    /// HMAC-SHA256 keyed by the agent's company and service names, so its hashes differ between
    /// agent configurations and stay equal for equal values within one.
    /// </summary>
    public sealed class PIITransformations
    {
        private readonly bool _enabled;
        private readonly byte[] _key;

        private PIITransformations(bool enabled, string companyName, string serviceName)
        {
            _enabled = enabled;
            _key = Encoding.UTF8.GetBytes($"{companyName}\\{serviceName}");
        }

        /// <summary>
        /// Sets up the transformations for the agent's company and service names; disabled ones
        /// transform nothing.
        /// </summary>
        public static PIITransformations InitInstance(bool enabled, string companyName, string serviceName) =>
            new(enabled, companyName, serviceName);

        /// <summary>
        /// The transformed value as lower-case hex, or an empty string when the transformations are
        /// disabled or the value is null.
        /// </summary>
        public string ApplyTransformation(PIITransformationType transformationType, string value)
        {
            if (!_enabled || value is null)
            {
                return string.Empty;
            }

            return transformationType switch
            {
                PIITransformationType.OneWay => Convert.ToHexStringLower(HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(value))),
                _ => string.Empty,
            };
        }
    }
}
