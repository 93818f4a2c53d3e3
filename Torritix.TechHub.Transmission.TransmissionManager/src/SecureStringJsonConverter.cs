using System;
using System.Runtime.InteropServices;
using System.Security;
using Newtonsoft.Json;

namespace Torritix.TechHub.Transmission;

/// <summary>
/// Writes a <see cref="SecureString"/> as a JSON string and reads it back as a read-only
/// <see cref="SecureString"/>; null stays null.
/// </summary>
internal class SecureStringJsonConverter : JsonConverter<SecureString>
{
    public override void WriteJson(JsonWriter writer, SecureString value, JsonSerializer serializer)
    {
        if (value is null)
        {
            writer.WriteNull();
            return;
        }

        IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(value);
        try
        {
            writer.WriteValue(Marshal.PtrToStringUni(text));
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(text);
        }
    }

    public override SecureString ReadJson(JsonReader reader, Type objectType, SecureString existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }

        if (reader.TokenType != JsonToken.String)
        {
            throw new JsonSerializationException($"Expected a string for a SecureString, got {reader.TokenType}.");
        }

        var secureString = new SecureString();
        foreach (char c in (string)reader.Value)
        {
            secureString.AppendChar(c);
        }

        secureString.MakeReadOnly();
        return secureString;
    }
}
