using Torritix.TechHub.Common;
using Newtonsoft.Json.Linq;
/// <summary>
/// Parses a JSON-based workflow configuration into structured workflow components.
/// </summary>
/// <remarks>
/// WorkflowParser reads a configuration describing datatypes, actions, and workflow durations,
/// converting the JSON into usable objects for instrumentation and analytics workflows.
/// </remarks>
namespace Torritix.DTM.Workflow
{
    internal class WorkflowParser
    {
        /// <summary>
        /// Returns the instrumentation duration, the analytics duration (null when the Analytics
        /// section is absent) and every datatype from both sections in one list. Instrumentation
        /// entries come before analytics entries because the sections are read in that fixed order.
        /// </summary>
        public static (TimeSpan, TimeSpan?, IEnumerable<WorkflowDatatype>) ParseDatatypes(string json)
        {
          
            // Parse the JSON string into a JObject Document (DOM)
            var document = JObject.Parse(json);

            // Ensure we have a "Workflow" node to traverse otherwise, we can't continue with the parsing.
            var workflow = document[Workflow] ?? throw new WorkflowConfigurationException($"The \"{Workflow}\" root element is missing or malformed.");

            // Ensure we have a "Telemetry" node to traverse otherwise, we can't continue with the parsing.
            var telemetry = workflow[Telemetry] ?? throw new WorkflowConfigurationException($"{Telemetry} element is missing or malformed.");
            

            var result = new List<WorkflowDatatype>();
            // Stays null when there is no Analytics section, which lets callers tell "absent"
            // apart from a zero duration; instrumentation has no such distinction and reports
            // zero.
            TimeSpan? analyticsDuration = default;
            //initialize the instrumentation duration to allow the compiler to determine that
            //this gets initialized even if instrumentation is not part of the configuration.
            TimeSpan instrumentationDuration = TimeSpan.Zero;
            // Process the instrumentation and analytics sections of the workflow
            string[] workflowTypes = [Instrumentation, Analytics];
            
            foreach (var type in workflowTypes)
            {
                var node = telemetry[type];
                if (node == null) continue; // Skip if this workflow type does not exist in JSON

                string? durationValue = node[WorkflowDuration]?.ToString();
                // A present but empty section still needs WorkflowDuration; only a missing section
                // is skipped.
                if (durationValue == null)
                {
                    throw new WorkflowException($"Failed to parse {WorkflowDuration}");
                }

                // TimeSpan.Parse throws FormatException or OverflowException on a bad value, not
                // WorkflowConfigurationException, so callers catching only configuration errors
                // will miss these.
                var workflowDuration = TimeSpan.Parse(durationValue);
                switch (type)
                {
                    case Instrumentation:
                        instrumentationDuration = workflowDuration;
                        break;
                    case Analytics:
                        analyticsDuration = workflowDuration;
                        break;
                    default:
                        throw new WorkflowConfigurationException($"Unknown type: {type}");
                }
                var datatypes = node[Datatypes];
                // A missing or non-object Datatypes node yields no datatypes rather than an error,
                // so the section then contributes only its duration.
                var datatypeProperties = datatypes?.OfType<JProperty>() ?? [];

                // Iterate through each datatype property (ex: "pci7" )
                foreach (var dataType in datatypeProperties)
                {
                    var actions = new List<WorkflowAction>();

                    // Parse each action inside the datatype
                    var actionProperties = dataType.Value.OfType<JProperty>();
                    foreach (var action in actionProperties)
                    {
                        actions.Add(ParseAction(action, workflowDuration));
                    }
                    // The name check runs after its actions are parsed, so an unknown action or an
                    // oversized duration is reported before an unknown datatype name.
                    if (!DatatypeMetadataVault.IsValid(dataType.Name))
                    {
                        throw new WorkflowConfigurationException($"{dataType.Name} is not an existing {type} datatype");
                    }
                    // Enum.Parse relies on the section names matching WorkflowType member names
                    // exactly; renaming either side breaks this at run time.
                    result.Add(new WorkflowDatatype(Enum.Parse<WorkflowType>(type), dataType.Name, actions));
                }
            }

            return (instrumentationDuration, analyticsDuration, result);

        }
        /// <summary>
        /// Parses an action element (collect, compute, analyze, retrieve, monitor) into a WorkflowAction.
        /// </summary>
        private static WorkflowAction ParseAction(JProperty actionProperty, TimeSpan workflowDuration)
        {
            WorkflowAction action;

            // Determine which action is present in the JSON
            switch (actionProperty.Name)
            {
                // Each action is constructed using its corresponding class

                case Collect:
                    // Only Collect reads CustomCollectionInterval and OnDemandSnapshot; these keys
                    // are ignored under other actions.
                    action = new CollectAction(
                        ParseTimeSpanOrWorkflow(actionProperty.Value, Duration, workflowDuration),
                        ParseTimeSpan(actionProperty.Value, CustomCollectionInterval),
                        ParseSnapShotFlags(actionProperty.Value), workflowDuration);
                    break;
                case Compute:
                    action = new ComputeAction(
                        ParseTimeSpanOrWorkflow(actionProperty.Value, Duration, workflowDuration), workflowDuration);
                    break;
                case Analyze:
                    action = new AnalyzeAction(
                        ParseTimeSpanOrWorkflow(actionProperty.Value, Duration, workflowDuration), workflowDuration);
                    break;
                case Retrieve:
                    // Retrieve takes no Duration, so its lookback values are never checked against
                    // the workflow duration here.
                    action = new RetrieveAction(
                        ParseTimeSpan(actionProperty.Value, LookbackRelative),
                        ParseTimeSpan(actionProperty.Value, LookbackSpan),
                        ParseDateTimeOffset(actionProperty.Value, LookbackFrom), workflowDuration
                        );
                    break;
                case Monitor:
                    action = new MonitorAction(ParseTimeSpanOrWorkflow(actionProperty.Value, Duration, workflowDuration),
                        workflowDuration);
                    break;
                default:
                    throw new WorkflowConfigurationException($"Unknown action type: {actionProperty.Name}");
            }

            return action;
        }

        /// <summary>
        /// Parses a TimeSpan from the specified JSON property, if present; otherwise returns null.
        /// </summary>
        private static TimeSpan? ParseTimeSpan(JToken element, string propertyName)
        {
            var property = element[propertyName];
            // An unparsable value is treated the same as a missing one and yields null, unlike
            // ParseTimeSpanOrWorkflow, which throws.
            return property != null && TimeSpan.TryParse(property.ToString(), out var value) ? value : (TimeSpan?)null;
        }

        /// <summary>
        /// Parses a duration or workflow identifier. If missing or equal to <see cref="Workflow"/>,
        /// returns the default workflow duration. Validates that the provided duration does not exceed
        /// the workflow duration.
        /// </summary>
        private static TimeSpan ParseTimeSpanOrWorkflow(JToken element, string propertyName, TimeSpan workflowDuration)
        {
            var property = element[propertyName];
            if (property == null)
                return workflowDuration;
            // The literal "Workflow" must be tested before TimeSpan.TryParse, otherwise it would
            // fall through to the parse error.
            if (property.Type == JTokenType.String 
                && property.ToString() == Workflow)
            {
                return workflowDuration;
            }
            // Only JSON strings are accepted; a number such as 30 is rejected even though it is
            // present.
            if (property.Type == JTokenType.String
                && TimeSpan.TryParse(property.ToString(), out var parsedDuration))
            {
                // Equal durations are allowed, e.g. "00:10:00" against a 00:10:00 workflow passes
                // while "00:10:01" throws.
                if (parsedDuration > workflowDuration)
                {
                    throw new WorkflowConfigurationException($"Specified duration must be less than or equal to the workflow duration: {workflowDuration}");
                }
                return parsedDuration;
            }
            throw new WorkflowConfigurationException($"Unable to parse duration: {property}");

        }

        /// <summary>
        /// Parses a DateTimeOffset from the specified JSON property, if present; otherwise returns null.
        /// </summary>
        private static DateTimeOffset? ParseDateTimeOffset(JToken element, string propertyName)
        {
            var property = element[propertyName];
            // As with ParseTimeSpan, a malformed date silently becomes null.
            return property != null && DateTimeOffset.TryParse(property.ToString(), out var value) ? value : null;
        }

        /// <summary>
        /// Parses SnapShot flags from the JSON element if present; otherwise returns null.
        /// </summary>
        private static SnapShotFlags? ParseSnapShotFlags(JToken element)
        {
            var property = element[OnDemandSnapshot];
            // A non-array value, such as a single string, is ignored and returns null, not None.
            if (property != null && property.Type == JTokenType.Array)
            {
                SnapShotFlags flags = SnapShotFlags.None;
                foreach (var item in property)
                {
                    // Unknown entries are skipped, so ["OnStart","Bogus"] gives OnStart, and an
                    // array with no known entries gives None, which differs from a missing
                    // property (null). Enum.TryParse also accepts numeric strings, so "3" yields
                    // OnStart | OnStop.
                    if (Enum.TryParse<SnapShotFlags>(item.ToString(), out var parsedFlag))
                        flags |= parsedFlag;
                }
                return flags;
            }
            return null;
        }
        /// <summary>
        /// Root element name; also the duration value meaning the workflow's own duration.
        /// </summary>
        private const string Workflow = "Workflow";
        /// <summary>
        /// Telemetry section containing instrumentation and analytics definitions.
        /// </summary>
        private const string Telemetry = "Telemetry";
        /// <summary>
        /// Group containing one or more datatype property names.
        /// </summary>
        private const string Datatypes = "Datatypes";
        /// <summary>
        /// Section containing instrumentation datatypes and actions.
        /// </summary>
        private const string Instrumentation = "Instrumentation";
        /// <summary>
        /// Section containing analytics datatypes and actions.
        /// </summary>
        private const string Analytics = "Analytics";
        /// <summary>
        /// Duration property used in both instrumentation and analytics workflows.
        /// </summary>
        private const string WorkflowDuration = "WorkflowDuration";

        /// <summary>
        /// Duration of an action, or "Workflow" to inherit the workflow duration. Has to be smaller or equal to the workflow duration.
        /// </summary>
        private const string Duration = "Duration";

        /// <summary>
        /// Collect action.
        /// </summary>
        private const string Collect = "Collect";

        /// <summary>
        /// Compute action.
        /// </summary>
        private const string Compute = "Compute";

        /// <summary>
        /// Analyze action.
        /// </summary>
        private const string Analyze = "Analyze";

        /// <summary>
        /// Retrieve action.
        /// </summary>
        private const string Retrieve = "Retrieve";

        /// <summary>
        /// Monitor action.
        /// </summary>
        private const string Monitor = "Monitor";


        private const string CustomCollectionInterval = "CustomCollectionInterval";
        private const string LookbackRelative = "LookbackRelative";
        private const string LookbackSpan = "LookbackSpan";
        private const string LookbackFrom = "LookbackFrom";
        private const string OnDemandSnapshot = "OnDemandSnapshot";

    }
    /// <summary>
    /// Values are powers of two so they can be combined, e.g. OnStart | OnStop = 3.
    /// </summary>
    [Flags]
    public enum SnapShotFlags
    {
        None = 0,
        OnStart = 1,//1 << 0
        OnStop = 2,//1 << 1
    }
    /// <summary>
    /// Member names must match the Instrumentation and Analytics section names for Enum.Parse in
    /// ParseDatatypes; None is never produced by that parse.
    /// </summary>
    internal enum WorkflowType
    {
        None,
        Instrumentation,
        Analytics
    }
}
