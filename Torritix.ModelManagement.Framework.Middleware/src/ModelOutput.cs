/*
 * Holds a model output as a JSON string. FromOutput serializes an IOutput and ToOutput
 * deserializes it back, and the private constructor leaves FromOutput and JSON as the only ways to
 * build one.
 */
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Utilities;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Middleware;

public record ModelOutput
{
    [JsonConstructor]
    private ModelOutput(string serializedOutputs)
    {
        SerializedOutputs = serializedOutputs;
    }

    public string SerializedOutputs { get; private init; }

    public static ModelOutput FromOutput<T>(T output) where T : class, IOutput =>
        new(JsonHelper.Serialize(output, true));

    public T ToOutput<T>() where T : class, IOutput
    {
        var result = JsonHelper.Deserialize<T>(SerializedOutputs, true);
        // A null result is turned into an InvalidOperationException rather than returned.
        if (result is null)
        {
            throw new InvalidOperationException($"Unable to interpret inputs {SerializedOutputs}");
        }
        return result;
    }
}
