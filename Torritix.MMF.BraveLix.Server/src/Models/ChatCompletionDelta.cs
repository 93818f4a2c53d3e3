/*
 * Holds the role and text of one streamed chat-completion delta, which are serialized under the
 * data-contract member names.
 */
using Torritix.ModelManagement.Framework.PolicyPlugin;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Because EmitDefaultValue is false, a Role left at its zero enum value is left out, while
    /// Content, which starts as an empty string rather than null, is still written.
    /// </summary>
    [DataContract]
    public class ChatCompletionDelta
    {
        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [DataMember(Name = "role", EmitDefaultValue = false)]
        public ChatCompletionResponseMessage.RoleEnum Role { get; set; }

        /// <summary>
        /// Gets or Sets Content
        /// </summary>
        [DataMember(Name = "content", EmitDefaultValue = false)]
        public string Content { get; set; } = "";
    }
}
