using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.ModelManagement.Framework.Interfaces;

using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools
{
    /// <summary>
    /// Text to Text with optional tool call generation input.
    /// </summary>
    /// <remarks>
    /// This record is used to pass data to a models ModelExectution.InvokeAsync() via .RunAsync()
    /// </remarks>
    /// <param name="History">Chat history to pass to the model</param>
    /// <param name="GenerationParams">Parameters to be applied during generation</param>

    public record TextToTextWithToolsInput(
        Chat[] History,
        GenerationParams GenerationParams) : IInput, IPromptFormattable<DefaultPromptContext>
    {
        /// <summary>
        /// Convert the Input request into a dictionary
        /// </summary>
        public Dictionary<string, object> ToDictionary() =>
            new()
            {
                { nameof(History), History },
                { nameof(GenerationParams), GenerationParams }
            };

        /// <summary>
        /// Implictly defines two inputs as Equals if both inputs contain the same values
        /// </summary>
        public virtual bool Equals(TextToTextWithToolsInput? other)
            => other is not null
               && History.SequenceEqual(other.History)
               && GenerationParams == other.GenerationParams;

        /// <summary>
        /// Gets the hash code for this input tuple
        /// </summary>
        public override int GetHashCode() => History.Aggregate(GenerationParams?.GetHashCode() ?? 0, (hash, chat) => HashCode.Combine(hash, chat));

        /// <summary>
        /// Convert the Input request into a IPromptable input
        /// </summary>
        public DefaultPromptContext Convert()
        {
            // Works on a list copy so the filtering below never alters the record's History array.
            var transformedHistory =
                History.ToList();

            // At most one tools definition may appear in the history. SingleOrDefault throws
            // InvalidOperationException if there are two or more, and yields null when there are
            // none.
            var definition
                = transformedHistory.OfType<Chat.ToolsDefinitionMessage>()
                    .SingleOrDefault();

            // The definition is carried as the Tools list rather than as a chat turn, so it is
            // dropped from the messages.
            transformedHistory
                = transformedHistory.Where<Chat>(m =>
                    m is not Chat.ToolsDefinitionMessage)
                        .ToList();

            // Arm order matters. An assistant message with ToolCalls is emitted with null content
            // even if it also has text, and only one with null ToolCalls reaches the Content arm.
            // Any other non-null Chat, including an assistant message with both null, takes the
            // generic arm, which uses its Message and lowercased Role name. A null entry throws
            // ArgumentException. The projection is lazy and runs once, when ToList is called in
            // the return below.
            var messages
                = transformedHistory.Select<Chat, Message>(m =>
                    m switch
                    {

                        Chat.SystemPrompt sp
                            => new Message()
                            {
                                Role = "system",
                                Content = sp.Content
                            },
                        Chat.UserMessage u
                            => new Message()
                            {
                                Role = "user",
                                Content = u.Content
                            },
                        Chat.AssistantMessage { ToolCalls: not null } a
                            => new Message()
                            {
                                Role = "assistant",
                                Content = default,
                                ToolCalls = a.ToolCalls.Select<Chat.ToolCall, ToolCall>(t => new ToolCall()
                                {
                                    Name = t.Name,
                                    Arguments = t.Arguments
                                }).ToList()
                            },
                        Chat.AssistantMessage { Content: not null } a
                            => new Message()
                            {
                                Role = "assistant",
                                Content = a.Content
                            },
                        Chat.ToolCallResultMessage tc
                            => new Message()
                            {
                                Role = "tool",
                                Content = tc.Content,
                            },
                        not null => new Message()
                        {
                            Content = m.Message,
                            Role = m.Role.ToString().ToLower()
                        },
                        _ => throw new ArgumentException($"Unknown message {m}")
                    }
                );

            // Tools stays null when the history held no definition. Each Function string is parsed
            // as JSON, so malformed text throws here.
            return new DefaultPromptContext()
            {
                Messages = messages.ToList(),
                Tools = definition?.Tools.Select(t =>
                    new Tool()
                    {
                        Function = JsonConvert.DeserializeObject(t.Function)!
                    }).ToList(),
                AddGenerationPrompt = true
            };
        }
    }

    /// <summary>
    /// General-Purpose Text to Text with optional tool call generation output.
    /// </summary>
    /// <remarks>
    /// Generic text to text generation model with tool calling.  Suitable for applications that wish to
    /// use Text to Text generation with a passive CoT, and tool calling while avoiding persistent
    /// Chain of Thought.
    /// </remarks>
    /// <param name="Output">Chat history output from the model</param>
    public record TextToTextWithToolsOutput(Chat Output) : IOutput
    {
        /// <summary>
        /// Convert the output of an ModelExecution.InvokeAsync() into a Dictionary
        /// </summary>
        public Dictionary<string, object> ToDictionary()
            => new()
            {
                { nameof(Output), Output }
            };
    }

    /// <summary>
    /// Represents parameters which govern the behavior of token sampling during text generation.
    /// </summary>
    public record GenerationParams
    {
        private class GenerationParamsBuilder : IGenerationParamsBuilder
        {
            /// <summary>
            /// One instance serves both beam and multinomial configuration, so both write into the
            /// same dictionary. Calling WithBeamSampling and WithMultinomialSampling on one builder
            /// merges their settings, and the last write of a key wins.
            /// </summary>
            private class BeamSamplingBuilder : IBeamSamplingBuilder, IMultinomialSamplingBuilder
            {
                private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

                /// <summary>
                /// Throws InvalidCastException if the stored boxed value does not unbox to T. Build
                /// asks for float? and int?, which unbox from the stored float and int.
                /// </summary>
                public T Get<T>(string name, T @default)
                {
                    if (!_params.TryGetValue(name, out var value))
                    {
                        return @default;
                    }

                    return (T)value;
                }

                IBeamSamplingBuilder IBeamSamplingBuilder.WithNumBeams(int numBeams)
                {
                    _params["NumBeams"] = numBeams;
                    return this;
                }

                public IMultinomialSamplingBuilder WithTemperature(float temperature)
                {
                    _params["Temperature"] = temperature;
                    return this;
                }

                public IMultinomialSamplingBuilder WithTopK(int topK)
                {
                    _params["TopK"] = topK;
                    return this;
                }

                public IMultinomialSamplingBuilder WithTopP(float topP)
                {
                    _params["TopP"] = topP;
                    return this;
                }


                /// <summary>
                /// These explicit implementations write the same keys as the public methods, so
                /// temperature, top-k and top-p are shared between both sampling styles.
                /// </summary>
                IBeamSamplingBuilder IBeamSamplingBuilder.WithTemperature(float temperature)
                {
                    _params["Temperature"] = temperature;
                    return this;
                }

                IBeamSamplingBuilder IBeamSamplingBuilder.WithTopK(int topK)
                {
                    _params["TopK"] = topK;
                    return this;
                }

                IBeamSamplingBuilder IBeamSamplingBuilder.WithTopP(float topP)
                {
                    _params["TopP"] = topP;
                    return this;
                }
            }

            private class PenaltyBuilder : IPenaltyBuilder
            {
                private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

                public T Get<T>(string name, T @default)
                {
                    if (!_params.TryGetValue(name, out var value))
                    {
                        return @default;
                    }

                    return (T)value;
                }

                public IPenaltyBuilder WithEndOfSequenceImportance(float endOfSequenceImportance)
                {
                    _params["EndOfSequenceImportance"] = endOfSequenceImportance;
                    return this;
                }
            }

            /// <summary>
            /// Build always reads through both Lazy builders, so each is created at most once per
            /// builder, on first use.
            /// </summary>
            private readonly Lazy<BeamSamplingBuilder> _beamSamplingBuilder = new Lazy<BeamSamplingBuilder>(() => new BeamSamplingBuilder());
            private readonly Lazy<PenaltyBuilder> _penaltyBuilder = new Lazy<PenaltyBuilder>(() => new PenaltyBuilder());

            private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

            public GenerationParams Build()
            {
                // Unset values fall back to null for Temperature, TopP, TopK and MaxNewTokens, to
                // 1 for NumBeams and to 1.0 for EndOfSequenceImportance. For example, a builder
                // given only WithMaxNewTokens(256) yields NumBeams 1, EndOfSequenceImportance 1.0
                // and MaxNewTokens 256.
                return new GenerationParams(
                    _beamSamplingBuilder.Value.Get("Temperature", (float?)default),
                    _beamSamplingBuilder.Value.Get("TopP", (float?)default),
                    _beamSamplingBuilder.Value.Get("TopK", (int?)default),
                    _beamSamplingBuilder.Value.Get("NumBeams", 1),
                    _penaltyBuilder.Value.Get("EndOfSequenceImportance", 1f),
                    Get("MaxNewTokens", (int?)default)
                );
            }

            public T Get<T>(string name, T @default)
            {
                if (!_params.TryGetValue(name, out var value))
                {
                    return @default;
                }

                return (T)value;
            }

            public IGenerationParamsBuilder WithBeamSampling(Action<IBeamSamplingBuilder> configure)
            {
                configure(_beamSamplingBuilder.Value);
                return this;
            }

            public IGenerationParamsBuilder WithMaxNewTokens(int maxNewTokens)
            {
                _params["MaxNewTokens"] = maxNewTokens;
                return this;
            }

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
        }

        /// <summary>
        /// Gets a builder for the generation params that has a Build() method that builds up the Generation Params from the configured parameters.
        /// Uses Default values if not explicitly set
        /// </summary>
        public static IGenerationParamsBuilder Builder => new GenerationParamsBuilder();

        /// <summary>
        /// Gets a value used to modulate the next token probabilities. Controls the randomness of the generation.
        /// Lower values make the text more deterministic, while higher values introduce more randomness.
        /// </summary>
        public float? Temperature { get; private init; }

        /// <summary>
        /// Gets a value controlling the probability for nucleus sampling.
        /// If set, only tokens with a cumulative probability above the threshold (e.g., 0.9) are included in sampling.
        /// Adjust this value to avoid repetitive or bland text.
        /// </summary>
        public float? TopP { get; private init; }

        /// <summary>
        /// Gets a value governing the number of highest probability tokens to consider in each step.
        /// Useful for preventing overfitting when combined with sampling methods.
        /// </summary>
        public int? TopK { get; private init; }

        /// <summary>
        /// Gets a value specifying the number of parallel beams used in beam sampling.
        /// When set to 1, this is equivalent to greedy sampling.
        /// Higher values explore different paths but may delay completion.
        /// </summary>
        public int NumBeams { get; private init; }

        /// <summary>
        /// Gets a value controlling the penalty applied for generating sequences of certain lengths.
        /// Higher values encourage longer sequences, otherwise shorter sequences are favored.
        /// </summary>
        public float EndOfSequenceImportance { get; private init; }

        /// <summary>
        /// Gets the value to limit the number of new tokens to be generated, regardless of the number of tokens in the prompt.
        /// </summary>
        public int? MaxNewTokens { get; private init; }

        /// <summary>
        /// The properties have private init, so Newtonsoft.Json deserializes through this
        /// constructor, matching its parameters to JSON properties by name.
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
    }
}
