namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

/// <summary>
/// The Beam Sampling Builder.
/// </summary>
public interface IBeamSamplingBuilder
{
    /// <summary>
    /// With number of Beams.
    /// </summary>
    /// <param name="numBeams">The number of beams.</param>
    /// <returns>The builder.</returns>
    IBeamSamplingBuilder WithNumBeams(int numBeams);

    /// <summary>
    /// With temperature.
    /// </summary>
    /// <param name="temperature">The temperature.</param>
    /// <returns>The builder.</returns>
    IBeamSamplingBuilder WithTemperature(float temperature);

    /// <summary>
    /// With Top P.
    /// </summary>
    /// <param name="topP">Top P.</param>
    /// <returns>The builder.</returns>
    IBeamSamplingBuilder WithTopP(float topP);

    /// <summary>
    /// With Top K.
    /// </summary>
    /// <param name="topK">Top K.</param>
    /// <returns>The builder.</returns>
    IBeamSamplingBuilder WithTopK(int topK);
}
