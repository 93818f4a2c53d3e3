using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public static class JsonValidateHelper
    {
        /// <summary>
        /// False when the text is no JSON of that shape.
        /// </summary>
        public static bool TryParseJson<T>(string json, out T? result)
        {
            result = default;
            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }
            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
