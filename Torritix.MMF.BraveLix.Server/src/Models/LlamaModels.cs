/*
 * Defines string-valued enums for chat events, sampling, stop reasons, tool use and audio response
 * formats, each member mapped to a snake_case wire name through EnumMember. Newtonsoft's
 * StringEnumConverter reads and writes those names in JSON, and CustomEnumConverter is attached as
 * each enum's TypeConverter. All members are numbered from 1, so the default value 0 matches no
 * named member.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

[TypeConverter(typeof(CustomEnumConverter<BuiltinTool>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum BuiltinTool
{
    /// <summary>
    /// The EnumMember value, not the member name, is the text StringEnumConverter emits and
    /// accepts; for example, BraveSearch travels as "brave_search".
    /// </summary>
    [EnumMember(Value = "brave_search")]
    BraveSearch = 1,
    [EnumMember(Value = "wolfram_alpha")]
    WolframAlpha = 2,
    [EnumMember(Value = "photogen")]
    Photogen = 3,
    [EnumMember(Value = "code_interpreter")]
    CodeInterpreter = 4,
}

[TypeConverter(typeof(CustomEnumConverter<ChatCompletionResponseEventType>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum ChatCompletionResponseEventType
{
    [EnumMember(Value = "start")]
    Start = 1,
    [EnumMember(Value = "complete")]
    Complete = 2,
    [EnumMember(Value = "progress")]
    Progress = 3,
}

[TypeConverter(typeof(CustomEnumConverter<SamplingStrategy>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum SamplingStrategy
{
    [EnumMember(Value = "greedy")]
    Greedy = 1,
    /// <summary>
    /// TopP stays "top_p" on the wire even if the member is renamed, as long as this EnumMember
    /// value is kept.
    /// </summary>
    [EnumMember(Value = "top_p")]
    TopP = 2,
    [EnumMember(Value = "top_k")]
    TopK = 3,
}

[TypeConverter(typeof(CustomEnumConverter<StopReason>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum StopReason
{
    [EnumMember(Value = "end_of_turn")]
    EndOfTurn = 1,
    [EnumMember(Value = "end_of_message")]
    EndOfMessage = 2,
    [EnumMember(Value = "out_of_tokens")]
    OutOfTokens = 3,
}

[TypeConverter(typeof(CustomEnumConverter<ToolChoice>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum ToolChoice
{
    [EnumMember(Value = "auto")]
    Auto = 1,
    [EnumMember(Value = "required")]
    Required = 2,
}

[TypeConverter(typeof(CustomEnumConverter<ToolPromptFormat>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum ToolPromptFormat
{
    [EnumMember(Value = "json")]
    Json = 1,
    [EnumMember(Value = "function_tag")]
    FunctionTag = 2,
    [EnumMember(Value = "python_list")]
    PythonList = 3,
}

[TypeConverter(typeof(CustomEnumConverter<AudioResponseFormat>))]
[Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
public enum AudioResponseFormat
{
    /// <summary>
    /// Json shares the wire name "json" with ToolPromptFormat.Json, but the two are separate types,
    /// so the declared type of the property decides which enum a value parses into.
    /// </summary>
    [EnumMember(Value = "json")]
    Json = 1,
    [EnumMember(Value = "text")]
    Text = 2,
    [EnumMember(Value = "srt")]
    Srt = 3,
    [EnumMember(Value = "verbose_json")]
    VerboseJson = 4,
    [EnumMember(Value = "vtt")]
    Vtt = 5,
}
