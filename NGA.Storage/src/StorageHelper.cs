/*
 * Converts objects to and from ASCII JSON byte arrays for storage and formats Guids for keys.
 * Decode reads embedded type names through NGAConversionSerializationBinder, which retries types
 * it cannot resolve under mapped assembly names.
 */
using Newtonsoft.Json;
using NGA.Storage.Helpers;
using System;
using System.Runtime.Versioning;
using System.Text;

namespace NGA.Storage
{
    [SupportedOSPlatform("windows")]
    public static class StorageHelper
    {
        public static byte[] Encode(object obj)
        {
            var settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto, StringEscapeHandling = StringEscapeHandling.EscapeNonAscii };
            // Non-ASCII characters are written as \u escapes, so the JSON text is pure ASCII and
            // such text survives a round trip.
            return Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(obj, settings));
        }

        public static T Decode<T>(byte[] bytes)
        {
            var settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto,
                SerializationBinder = new NGAConversionSerializationBinder()
            };
            // Bytes are read back as ASCII to match Encode, so bytes above 127 would not come back
            // as their original characters.
            return JsonConvert.DeserializeObject<T>(Encoding.ASCII.GetString(bytes), settings);
        }

        public static string ToLower(Guid guid)
        {
            // Lowercased text keeps the keys that KeyHelper builds consistent.
            return guid.ToString().ToLower();
        }

    }
}
