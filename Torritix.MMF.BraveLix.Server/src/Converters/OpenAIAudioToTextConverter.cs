using System;
using System.Collections.Generic;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.AudioProcessing;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// All the converters needed for open AI input and output.
    /// </summary>
    #region OpenAIServiceConvertor
    public static class OpenAIAudioToTextConverter
    {
        #region Transcriptions
        /// <summary>
        /// Builds the framework transcription input from an OpenAI transcription request. A null
        /// request throws ArgumentNullException.
        /// </summary>
        public static AudioTranscriptionInput InputConverterForTranscription(CreateTranscriptionRequest request)
        {
            if (null == request)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The cast narrows the request temperature to float, so a value like 0.2 comes through
            // only as close to 0.2 as a float can hold.
            var temperature = (float)request.Temperature;

            // The audio language comes from the request's Language field, falling back to
            // "english" when none is given. Null audio data is loaded as an empty byte array and does not
            // throw at this point.
            return new AudioTranscriptionInput(Audio.Load(request.AudioData ?? Array.Empty<byte>(), string.IsNullOrEmpty(request.Language) ? "english" : request.Language), temperature);
        }
        /// <summary>
        /// Holds the form fields of a transcription request. Every reference property except the
        /// model and the nullable ones starts non-null, so readers need no null checks.
        /// </summary>
        public class AudioTranscriptionVariables
        {
            /// <summary>
            /// ID of the model to use. Only whisper-1 (which is powered by our open source Whisper V2 model) is currently available.
            /// </summary>
            public CreateTranscriptionRequestModel Model
            {
                get; set;
            } = null!;

            /// <summary>
            /// The language of the input audio. Supplying the input language in ISO - 639 - 1 format will improve accuracy and latency.
            /// </summary>
            public string Language
            {
                get; set;
            } = string.Empty;

            /// <summary>
            /// An optional text to guide the model's style or continue a previous audio segment. The prompt should match the audio language.
            /// </summary>
            public string Prompt
            {
                get; set;
            } = string.Empty;

            /// <summary>
            /// Gets or Sets AudioData.
            /// </summary>
            public byte[] AudioData
            {
                get; set;
            } = Array.Empty<byte>();

            /// <summary>
            /// Gets or Sets ResponseFormat.
            /// </summary>
            public AudioResponseFormat? ResponseFormat
            {
                get; set;
            }

            /// <summary>
            /// Gets or Sets Temperature.
            /// </summary>
            public float Temperature
            {
                get; set;
            }

            /// <summary>
            /// Gets or Sets TimestampGranularities.
            /// </summary>
            public List<string>? TimestampGranularities
            {
                get; set;
            }
        }

        /// <summary>
        /// the converter.
        /// </summary>
        /// <param name="output">Audio transcription output.</param>
        /// <returns>Create transcription response.</returns>
        public static CreateTranscriptionResponseJson OutputConverterForTranscription(AudioTranscriptionOutput output)
        {
            // Only the text is copied, so any response format or timestamp granularity asked for
            // in the request has no effect on the reply.
            var result = new CreateTranscriptionResponseJson
            {
                Text = output.Text,
            };

            return result;
        }

        #endregion

        #region Translations
        /// <summary>
        /// Builds the framework translation input from the same request type that transcription
        /// uses. A null request throws ArgumentNullException.
        /// </summary>
        public static AudioTranslationInput InputConverterForTranslation(CreateTranscriptionRequest request)
        {
            if (null == request)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var temperature = (float)request.Temperature;

            // This passes the request's own Language to Audio.Load, with no "english" fallback.
            // Null audio data becomes an empty byte array.
            return new AudioTranslationInput(Audio.Load(request.AudioData ?? Array.Empty<byte>(), request.Language), temperature);
        }

        /// <summary>
        /// Holds the form fields of a translation request. Its Temperature is a decimal, where the
        /// transcription variables use a float.
        /// </summary>
        public class AudioTranslationVariables
        {
            /// <summary>
            /// ID of the model to use. Only whisper-1 (which is powered by our open source Whisper V2 model) is currently available.
            /// </summary>
            public CreateTranscriptionRequestModel Model
            {
                get; set;
            } = null!;

            /// <summary>
            /// Gets or Sets AudioData.
            /// </summary>
            public byte[] AudioData
            {
                get; set;
            } = Array.Empty<byte>();

            /// <summary>
            /// An optional text to guide the model's style or continue a previous audio segment. The prompt should match the audio language.
            /// </summary>
            public string Prompt
            {
                get; set;
            } = string.Empty;

            /// <summary>
            /// Gets or Sets ResponseFormat.
            /// </summary>
            public AudioResponseFormat? ResponseFormat
            {
                get; set;
            }

            /// <summary>
            /// Gets or Sets Temperature.
            /// </summary>
            public decimal Temperature
            {
                get; set;
            }
        }



        #endregion



        #endregion
    }
}
