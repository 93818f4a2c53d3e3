namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;

/// <summary>
/// The multinomial sampling Builder.
/// </summary>
public interface IMultinomialSamplingBuilder
{
    /// <summary>
    /// With Temperature.
    /// </summary>
    /// <param name="temperature">The Temperature.</param>
    /// <returns>The builder.</returns>
    IMultinomialSamplingBuilder WithTemperature(float temperature);

    /// <summary>
    /// With Top P.
    /// </summary>
    /// <param name="topP">Top P.</param>
    /// <returns>The builder.</returns>
    IMultinomialSamplingBuilder WithTopP(float topP);

    /// <summary>
    /// With Top K.
    /// </summary>
    /// <param name="topK">Top K.</param>
    /// <returns>The builder.</returns>
    IMultinomialSamplingBuilder WithTopK(int topK);
}
