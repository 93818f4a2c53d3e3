using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.DTM.Workflow.Polymorfic
{
	/// <summary>
	/// Reads a JSON token into a <see cref="PolymorphicValue{TEnum, TValue}"/> of the declared type (an option name
	/// or a value) and writes it back through the value itself.
	/// </summary>
	internal class PolymorphicValueJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
			=> objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(PolymorphicValue<,>);

		public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			var token = JToken.Load(reader);
			return Activator.CreateInstance(objectType, serializer, token);
		}

		public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
		{
			if (value is IPolymorphicValue polymorphicValue)
			{
				polymorphicValue.WriteJson(writer, serializer);
				return;
			}

			writer.WriteNull();
		}
	}
}
