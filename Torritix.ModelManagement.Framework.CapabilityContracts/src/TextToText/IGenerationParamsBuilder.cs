namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

/// <summary>
/// The Generation Params Builder.
/// </summary>
public interface IGenerationParamsBuilder
{
    /// <summary>
    /// With multinomial sampling.
    /// </summary>
    /// <param name="configure">Configure the sampling.</param>
    /// <returns>The builder.</returns>
    IGenerationParamsBuilder WithMultinomialSampling(Action<IMultinomialSamplingBuilder> configure);

    /// <summary>
    /// With beam sampling.
    /// </summary>
    /// <param name="configure">Configure the sampling.</param>
    /// <returns>The builder.</returns>
    IGenerationParamsBuilder WithBeamSampling(Action<IBeamSamplingBuilder> configure);

    /// <summary>
    /// With Max new Tokens.
    /// </summary>
    /// <param name="maxNewTokens">The max new tokens.</param>
    /// <returns>The builder.</returns>
    IGenerationParamsBuilder WithMaxNewTokens(int maxNewTokens);

    /// <summary>
    /// With Penalties.
    /// </summary>
    /// <param name="configure">Configure the penalties.</param>
    /// <returns>The builder.</returns>
    IGenerationParamsBuilder WithPenalties(Action<IPenaltyBuilder> configure);

    /// <summary>
    /// Build The GenerationParams.
    /// </summary>
    /// <returns>The generation params.</returns>
    GenerationParams Build();
}
