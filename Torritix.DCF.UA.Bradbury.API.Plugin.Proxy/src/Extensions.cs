using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// Copies an object of one type into the like-named properties of another (the API models and the
    /// update client's types): what the target lacks is dropped, what the source lacks stays at its default.
    /// </summary>
    public static class Extensions<TSource, TTarget>
    {
        private static readonly JsonSerializerSettings _Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
        };

        public static TTarget Cast(TSource source)
        {
            if (source == null)
            {
                return default;
            }

            return JsonConvert.DeserializeObject<TTarget>(JsonConvert.SerializeObject(source, _Settings), _Settings);
        }
    }
}
