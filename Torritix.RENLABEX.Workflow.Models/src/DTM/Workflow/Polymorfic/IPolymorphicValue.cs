using Newtonsoft.Json;

namespace Torritix.DTM.Workflow.Polymorfic
{
	/// <summary>
	/// A value that holds either a named option or a concrete value, written to JSON by itself.
	/// </summary>
	internal interface IPolymorphicValue
	{
		bool IsEnum { get; }

		bool IsValue { get; }

		object? Value { get; }

		void WriteJson(JsonWriter writer, JsonSerializer serializer);
	}
}
