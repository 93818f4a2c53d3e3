using Newtonsoft.Json;

namespace Torritix.Obviria.FrameworkCore.Serialization
{
    /// <summary>
    /// JSON of the public properties of an object.
    /// </summary>
    public static class Json
    {
        public static string SerializeJSON<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T DeserializeJSON<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
