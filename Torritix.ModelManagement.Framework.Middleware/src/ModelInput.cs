/*
 * Holds a model input as a JSON string so it can travel as plain text. FromInput serializes an
 * IInput, and ToInput reads it back into the requested type.
 */
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Utilities;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Middleware;

public record ModelInput
{
    [JsonConstructor]
    internal ModelInput(string serializedInputs)
    {
        SerializedInputs = serializedInputs;
    }

    public static ModelInput Empty() => new(string.Empty);

    public string SerializedInputs { get; private init; }

    public static ModelInput FromInput<T>(T input) where T : class, IInput =>
        new(JsonHelper.Serialize(input, true));

    public T ToInput<T>() where T : class, IInput =>
        JsonHelper.Deserialize<T>(SerializedInputs, true) ?? throw new InvalidOperationException($"" +
            $"Unable to interpret inputs {SerializedInputs}");
}
