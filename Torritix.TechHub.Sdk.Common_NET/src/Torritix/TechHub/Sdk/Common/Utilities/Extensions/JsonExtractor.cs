using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions
{
    public static class JsonExtractor
    {
        /// <summary>
        ///     The JSON value is extracted into an instance of type <c>T</c>.
        /// </summary>
        /// <param name="value">The JSON string that contains the <c>Properties</c> value.</param> 
        public static T ExtractPropertiesFromJson<T>(this string value)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(value);
            }
            catch (Exception ex)
            {
                // Every failure is wrapped, so callers catch JsonException with the cause in
                // InnerException. Input the deserializer reads as null gives default(T) without
                // throwing.
                throw new JsonException("Failure during JSON de-serialization", ex);
            }
        }
    }
}
