// Stands in for the JsonLogic library's static entry point (namespace Json.Logic, over System.Text.Json
// nodes), which the message bus (178) calls to match a published message against a subscription's
// filter. The rule is evaluated for real by the JsonLogic.Net package; only the node types are converted.
using System.Text.Json.Nodes;
using JsonLogic.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Json.Logic;

public static class JsonLogic
{
    private static readonly JsonLogicEvaluator s_evaluator = new(EvaluateOperators.Default);

    /// <summary>
    /// Applies the rule to the data and returns the result as a node (a JsonValue for a comparison).
    /// </summary>
    public static JsonNode? Apply(JsonNode rule, JsonNode? data = null)
    {
        ArgumentNullException.ThrowIfNull(rule);

        var result = s_evaluator.Apply(JToken.Parse(rule.ToJsonString()), data is null ? null : JToken.Parse(data.ToJsonString()));
        return JsonNode.Parse(JsonConvert.SerializeObject(result));
    }
}
