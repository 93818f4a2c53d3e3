/*
 * Holds how many minutes transmission stays disabled, read from the distransdurinmin key and 0
 * when the key is absent.
 */
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    /// <summary>
    /// Enable / Disable Configuration.
    /// </summary>
    public class TransmissionControlConfig
    {
        [JsonProperty(PropertyName = "distransdurinmin", NullValueHandling = NullValueHandling.Ignore)]
        public int DisableTransmissionDurationInMinutes
        {
            get; set;
        }
    }
}
