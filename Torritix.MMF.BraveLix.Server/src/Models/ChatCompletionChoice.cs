using Torritix.ModelManagement.Framework.PolicyPlugin;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// One streamed choice. With DataContract serialization, EmitDefaultValue true on FinishReason
    /// writes it even when null, so every chunk carries finish_reason; the other members are
    /// dropped at their defaults, so an Index of zero is omitted.
    /// </summary>
    [DataContract]
    public class ChatCompletionChoice
    {
        /// <summary>
        /// Gets or Sets Index
        /// </summary>
        [DataMember(Name = "index", EmitDefaultValue = false)]
        public int Index { get; set; }

        /// <summary>
        /// Gets or Sets Delta
        /// </summary>
        [DataMember(Name = "delta", EmitDefaultValue = false)]
        public ChatCompletionDelta Delta { get; set; }

        /// <summary>
        /// Gets or Sets Logprobs
        /// </summary>
        [DataMember(Name = "logprobs", EmitDefaultValue = false)]
        public Object Logprobs { get; set; }

        /// <summary>
        /// Gets or Sets FinishReason
        /// </summary>
        [Required]
        [DataMember(Name = "finish_reason", EmitDefaultValue = true)]
        public CreateChatCompletionStreamResponseChoicesInner.FinishReasonEnum? FinishReason { get; set; }
    }
}
