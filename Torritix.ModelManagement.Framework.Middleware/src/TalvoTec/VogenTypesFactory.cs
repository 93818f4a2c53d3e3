/*
 * JSON converter factory that answers only for types in a static lookup shared by all instances;
 * each converter is built lazily once, and unknown types throw KeyNotFoundException in
 * CreateConverter.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TalvoTec
{
    public class VogenTypesFactory : JsonConverterFactory
    {
        static readonly Dictionary<Type, Lazy<JsonConverter>> _lookup = new Dictionary<Type, Lazy<JsonConverter>>();

        public VogenTypesFactory() { }

        public override bool CanConvert(Type typeToConvert) => _lookup.ContainsKey(typeToConvert);

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) => _lookup[typeToConvert].Value;
    }
}
