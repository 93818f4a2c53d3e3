using Newtonsoft.Json.Linq;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public static class JsonHelper
    {
        /// <summary>
        /// The payload of a heartbeat ("HB") or one-time ping ("OTP").
        /// </summary>
        public static JObject MessageUpload(string eventType)
        {
            return new JObject { ["EventType"] = eventType };
        }
    }
}
