/*
 * Builds immutable text generation settings through a fluent builder whose nested sub-builders
 * each keep a name-to-value dictionary keyed by the target property names. Beam and multinomial
 * sampling configure one shared sub-builder, penalties configure another, and the maximum token
 * count sits in the outer builder. Build reads every key back, fills unset ones with null or fixed
 * defaults, and passes them to the private constructor that JSON deserialization also uses.
 */
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

public record GenerationParams
{
    /// <summary>
    /// Private, so instances come only from the builder or from JSON deserialization, which this
    /// attribute directs to this constructor.
    /// </summary>
    [JsonConstructor]
    private GenerationParams(float? temperature, float? topP, int? topK, int numBeams, float endOfSequenceImportance, int? maxNewTokens)
    {
        Temperature = temperature;
        TopP = topP;
        TopK = topK;
        NumBeams = numBeams;
        EndOfSequenceImportance = endOfSequenceImportance;
        MaxNewTokens = maxNewTokens;
    }
    /// <summary>
    /// Each read of this property returns a new, empty builder, so settings from one chain never
    /// leak into another.
    /// </summary>
    public static IGenerationParamsBuilder Builder => new GenerationParamsBuilder();
    public float? Temperature { get; private init; }
    public float? TopP { get; private init; }
    public int? TopK { get; private init; }
    public int NumBeams { get; private init; }
    public float EndOfSequenceImportance { get; private init; }
    public int? MaxNewTokens { get; private init; }

    private class GenerationParamsBuilder : IGenerationParamsBuilder
    {
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        /// <summary>
        /// Created on first use. Build forces creation of both sub-builders, which is harmless
        /// because an untouched sub-builder just yields the defaults.
        /// </summary>
        private readonly Lazy<BeamSamplingBuilder> _beamSamplingBuilder = new Lazy<BeamSamplingBuilder>(() => new BeamSamplingBuilder());
        private readonly Lazy<PenaltyBuilder> _penaltyBuilder = new Lazy<PenaltyBuilder>(() => new PenaltyBuilder());
        public GenerationParams Build()
        {
            // Unset values become null, except NumBeams, which defaults to 1, and
            // EndOfSequenceImportance, which defaults to 1.0. Calling Build again after further
            // With calls reflects the newer values.
            return new GenerationParams(
                _beamSamplingBuilder.Value.Get<float?>(nameof(Temperature)),
                _beamSamplingBuilder.Value.Get<float?>(nameof(TopP)),
                _beamSamplingBuilder.Value.Get<int?>(nameof(TopK)),
                _beamSamplingBuilder.Value.Get<int>(nameof(NumBeams), 1),
                _penaltyBuilder.Value.Get<float>(nameof(EndOfSequenceImportance), 1.0f),
                Get<int?>(nameof(MaxNewTokens)));
        }

        public T Get<T>(string name, T @default = default)
        {
            // The unboxing cast works for nullable targets because each key is only ever stored
            // with the matching underlying type. For example, a boxed float is read back as
            // float?.
            return _params.TryGetValue(name, out object? val) ? (T)val : @default;
        }

        public IGenerationParamsBuilder WithBeamSampling(Action<IBeamSamplingBuilder> configure)
        {
            configure(_beamSamplingBuilder.Value);
            return this;
        }

        public IGenerationParamsBuilder WithMaxNewTokens(int maxNewTokens)
        {
            _params[nameof(MaxNewTokens)] = maxNewTokens;
            return this;
        }

        /// <summary>
        /// Writes into the same sub-builder as WithBeamSampling. If WithBeamSampling sets
        /// Temperature to 0.7 and this call later sets it to 0.2, Build yields 0.2.
        /// </summary>
        public IGenerationParamsBuilder WithMultinomialSampling(Action<IMultinomialSamplingBuilder> configure)
        {
            configure(_beamSamplingBuilder.Value);
            return this;
        }

        public IGenerationParamsBuilder WithPenalties(Action<IPenaltyBuilder> configure)
        {
            configure(_penaltyBuilder.Value);
            return this;
        }

        private class BeamSamplingBuilder : IBeamSamplingBuilder, IMultinomialSamplingBuilder
        {
            private readonly Dictionary<string, object> _params = new Dictionary<string, object>();
            public T Get<T>(string name, T @default = default)
            {
                return _params.TryGetValue(name, out object? value) ? (T)value : @default;
            }

            /// <summary>
            /// Only reachable through the beam interface, so multinomial configuration cannot
            /// change NumBeams.
            /// </summary>
            IBeamSamplingBuilder IBeamSamplingBuilder.WithNumBeams(int numBeams)
            {
                _params[nameof(NumBeams)] = numBeams;
                return this;
            }

            public IMultinomialSamplingBuilder WithTemperature(float temperature)
            {
                _params[nameof(Temperature)] = temperature;
                return this;
            }

            public IMultinomialSamplingBuilder WithTopK(int topK)
            {
                _params[nameof(TopK)] = topK;
                return this;
            }

            public IMultinomialSamplingBuilder WithTopP(float topP)
            {
                _params[nameof(TopP)] = topP;
                return this;
            }
            /// <summary>
            /// These explicit versions store the same keys as the public ones. They return
            /// IBeamSamplingBuilder so that a beam chain keeps access to WithNumBeams.
            /// </summary>
            IBeamSamplingBuilder IBeamSamplingBuilder.WithTemperature(float temperature)
            {
                _params[nameof(Temperature)] = temperature;
                return this;
            }

            IBeamSamplingBuilder IBeamSamplingBuilder.WithTopK(int topK)
            {
                _params[nameof(TopK)] = topK;
                return this;
            }

            IBeamSamplingBuilder IBeamSamplingBuilder.WithTopP(float topP)
            {
                _params[nameof(TopP)] = topP;
                return this;
            }
        }

        private class PenaltyBuilder : IPenaltyBuilder
        {
            private readonly Dictionary<string, object> _params = new Dictionary<string, object>();
            public T Get<T>(string name, T @default = default)
            {
                return _params.TryGetValue(name, out object? value) ? (T)value : @default;
            }

            public IPenaltyBuilder WithEndOfSequenceImportance(float endOfSequenceImportance)
            {
                _params[nameof(EndOfSequenceImportance)] = endOfSequenceImportance;
                return this;
            }
        }
    }
}
