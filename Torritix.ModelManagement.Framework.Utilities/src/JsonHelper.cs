using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// JSON text of the model inputs and outputs that cross the job queue. With typeNames, each
    /// object whose runtime type differs from its declared one carries its type name, so a
    /// history of derived chat messages reads back as the same types.
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value, bool typeNames)
        {
            return JsonConvert.SerializeObject(value, Settings(typeNames));
        }

        public static T Deserialize<T>(string json, bool typeNames)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings(typeNames));
        }

        private static JsonSerializerSettings Settings(bool typeNames)
        {
            return new JsonSerializerSettings
            {
                TypeNameHandling = typeNames ? TypeNameHandling.Auto : TypeNameHandling.None,
            };
        }
    }
}
