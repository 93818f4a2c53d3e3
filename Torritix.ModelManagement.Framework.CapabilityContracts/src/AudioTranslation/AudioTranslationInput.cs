namespace Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;

using Torritix.ModelManagement.Framework.AudioProcessing;
using Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// The Audio Translation Input.
/// </summary>
/// <param name="Audio">The audio to translate.</param>
/// <param name="Temperature">The softmax temperature.</param>
public record AudioTranslationInput(Audio Audio, float Temperature) : IInput
{
    /// <summary>
    /// Converts the input to a dictionary.
    /// </summary>
    /// <returns>The input values keyed by name.</returns>
    public Dictionary<string, object> ToDictionary()
    {
        // Temperature is stored boxed as a float, so readers must unbox it as float; unboxing as
        // double throws.
        return new Dictionary<string, object> { ["Audio"] = this.Audio, ["Temperature"] = this.Temperature };
    }
}
