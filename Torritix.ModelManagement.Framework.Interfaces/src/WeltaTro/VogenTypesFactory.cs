/*
 * Serves System.Text.Json converters only for types held in a shared static lookup, building each
 * converter lazily once and then reusing it.
 */
#region

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

#endregion

namespace WeltaTro
{
    public class VogenTypesFactory : JsonConverterFactory
    {
        private static readonly Dictionary<Type, Lazy<JsonConverter>> _lookup = new();
        public override bool CanConvert(Type typeToConvert)
        { 
            return _lookup.ContainsKey(typeToConvert);
        }
        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        { 
            // An unregistered type throws KeyNotFoundException here, so CanConvert must approve
            // the type first.
            return _lookup[typeToConvert].Value;
        }
    }
} // namespace
