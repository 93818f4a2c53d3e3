/*
 * Turns the parsed workflow model into typed Workflow objects, filling in defaults and inherited
 * values along the way. Normalize checks the timestamp against the host time zone and validates
 * the telemetry section. It then maps the header, instrumentation, analytics and transmission
 * sections in that order, and estimates the instrumentation and analytics durations from their
 * actions. The instrumentation and analytics mappers write workflow-level defaults and each
 * action's inherited Workflow, Midnight and UpToNow values into the caller's model, validate, then
 * build typed actions, each holding the time range computer registered for its concrete type. An
 * ArgumentException raised inside Normalize, such as a failed datatype lookup, leaves as a
 * WorkflowValidationException; other exceptions are rethrown.
 */
#region using

using System.Collections;
using Torritix.DTM.Workflow.Helpers;
using Torritix.DTM.Workflow.Polymorfic;
using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.DTM.Workflow.Validation;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;

#endregion

namespace Torritix.DTM.Workflow.Normalizing;

/// <summary>
/// API to normalize workflow json model into typed/strongly-typed Workflow C# objects.
/// </summary>
internal class WorkflowNormalizer : IWorkflowNormalizer
{
    #region Private Fields

    /// <summary>
    /// Exceptions are logged here in two places: in Normalize's catch clauses before they are
    /// wrapped or rethrown, and in ComputeUpToNow before it replaces a failure with its own
    /// ArgumentException.
    /// </summary>
    private readonly IDtpLog                  _logger;
    /// <summary>
    /// Supplies the host time zone that Normalize reads on each call to decide whether a UTC
    /// timestamp is acceptable.
    /// </summary>
    private readonly ITimeZoneProvider        _timeZoneProvider;
    /// <summary>
    /// Resolves datatype names to metadata and flavor. Its collection, analysis and alert views
    /// serve the instrumentation section and the schedule lists, while its whole-vault lookup
    /// serves the analytics section.
    /// </summary>
    private readonly IDatatypeMetadataVault   _datatypeMetadataVault;
    /// <summary>
    /// Called many times per Normalize: for the telemetry section, for each section, for each
    /// datatype entry and for each mapped action, each time after the defaults it checks have been
    /// written into the model.
    /// </summary>
    private readonly IWorkflowSectionValidator _workflowSectionValidator;

    /// <summary>
    /// Keyed by concrete action type, here the instrumentation collect and retrieve actions. Each
    /// action mapper looks up its own type and also requires the entry to implement the typed
    /// interface for that action, or it throws WorkflowConfigurationException.
    /// </summary>
    private readonly Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryInstrumentation>> _instrumentationTimeRangeComputers = new();
    /// <summary>
    /// The analytics counterpart, consulted for the analyze, compute, monitor and retrieve action
    /// types with the same typed check.
    /// </summary>
    private readonly Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryAnalytics>>       _analyticsTimeRangeComputers       = new();

    #endregion

    #region Constructor(s)

    /// <summary>
    /// Constructor.
    /// </summary>
    public WorkflowNormalizer(IDtpLog                                                           logger,
                              ITimeZoneProvider                                                 timeZoneProvider,
                              TechHub.Common.IDatatypeMetadataVault                             datatypeMetadataVault,
                              IWorkflowSectionValidator workflowSectionValidator,
                              IEnumerable<KeyValuePair<Type, IDatatypeActionTimeRangeComputer<TelemetryInstrumentation>>> instrumentationTimeRangeComputers,
                              IEnumerable<KeyValuePair<Type, IDatatypeActionTimeRangeComputer<TelemetryAnalytics>>>       analysisTimeRangeComputers)
    {
        // Each dependency is null-checked here, so a missing one fails at construction rather than
        // during a later Normalize call.
        _logger                  = logger ?? throw new ArgumentNullException(nameof(logger));
        _timeZoneProvider        = timeZoneProvider ?? throw new ArgumentNullException(nameof(timeZoneProvider));
        _datatypeMetadataVault   = datatypeMetadataVault ?? throw new ArgumentNullException(nameof(datatypeMetadataVault));
        _workflowSectionValidator = workflowSectionValidator ?? throw new ArgumentNullException(nameof(workflowSectionValidator));

        // Copies the pairs into a lookup keyed by action type. Duplicate keys make the Dictionary
        // constructor throw ArgumentException, and a null sequence throws ArgumentNullException.
        _instrumentationTimeRangeComputers = new Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryInstrumentation>>(instrumentationTimeRangeComputers);
        _analyticsTimeRangeComputers       = new Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryAnalytics>>(analysisTimeRangeComputers);
    }

    #endregion

    #region Public Methods (i.e. IWorkflowNormalizer)

    /// <summary>
    /// Normalizes the given <see cref="WorkflowRoot" />'s "workflow" section.
    /// </summary>
    public Workflow Normalize(Models.WorkflowRoot jsonRoot, DateTimeOffset timestamp)
    {
        try
        {
            // The host zone is read on each call rather than cached at construction.
            var systemTimeZone   = _timeZoneProvider.GetLocal();
            // Upper-casing makes the id comparison below case-insensitive. For example, an id of
            // Etc/UTC becomes ETC/UTC and matches.
            var systemTimeZoneId = systemTimeZone.Id.ToUpperInvariant();

            //Exceptions when UTC Timezone is specified shouldn't be necessary in general,
            //But are needed for specific End-to-end tests.
            bool isTimeZoneUtc = (systemTimeZone.BaseUtcOffset == TimeSpan.Zero && ((systemTimeZoneId == "UTC") || (systemTimeZoneId == "ETC/UTC")));
            // A UTC timestamp is rejected unless the host zone itself is UTC. That means a zero
            // base offset and an id of UTC or Etc/UTC, compared upper-cased.
            if (!isTimeZoneUtc && timestamp.IsUtc())
            {
                // Thrown inside the try, so the ArgumentException catch below logs it and rethrows
                // it as a WorkflowValidationException with this message. Example: a host whose
                // base offset is one hour, given a timestamp that IsUtc reports as UTC, ends here.
                throw new ArgumentException("The timestamp must not be UTC. Please use Local time instead.", nameof(timestamp));
            }

            // ArgumentNullException derives from ArgumentException, so these checks surface as a
            // WorkflowValidationException carrying the property path.
            ArgumentNullException.ThrowIfNull(jsonRoot, PropertyPath.Of(jsonRoot, nameof(jsonRoot)));
            // Only jsonRoot and its Workflow are null-checked here. The telemetry section goes to
            // the validator next, and its parts are read only after that call returns.
            ArgumentNullException.ThrowIfNull(jsonRoot.Workflow, PropertyPath.Of(jsonRoot, x => x.Workflow, nameof(jsonRoot)));
            // The telemetry section is validated before any of its parts is read or mapped.
            _workflowSectionValidator.Validate(jsonRoot.Workflow.Telemetry, PropertyPath.Of(jsonRoot, x => x.Workflow.Telemetry, nameof(jsonRoot)));

            // The header gets no validation of its own. Missing fields are defaulted inside
            // MapTelemetryHeader.
            var telemetryHeader = MapTelemetryHeader(jsonRoot.Workflow.Telemetry.Header, PropertyPath.Of(jsonRoot, x => x.Workflow.Telemetry.Header, nameof(jsonRoot)));

            // The instrumentation and analytics mappers write defaults and inherited values back
            // into jsonRoot. After Normalize returns, the caller's model therefore holds the
            // resolved values.
            var telemetryInstrumentation = MapTelemetryInstrumentation(jsonRoot.Workflow.Telemetry.Instrumentation, timestamp, PropertyPath.Of(jsonRoot, x => x.Workflow.Telemetry.Instrumentation, nameof(jsonRoot)));
            // Gets the same timestamp as instrumentation, so Midnight and UpToNow values in both
            // sections are computed against one instant.
            var telemetryAnalytics       = MapTelemetryAnalytics(jsonRoot.Workflow.Telemetry.Analytics, timestamp, PropertyPath.Of(jsonRoot, x => x.Workflow.Telemetry.Analytics, nameof(jsonRoot)));
            // Receives the whole telemetry model as well as its transmission part, because the
            // validator checks schedules together with the rest of the telemetry section.
            var telemetryTransmission    = MapTelemetryTransmission(jsonRoot.Workflow.Telemetry, jsonRoot.Workflow.Telemetry.Transmission, timestamp, PropertyPath.Of(jsonRoot, x => x.Workflow.Telemetry.Transmission, nameof(jsonRoot)));

            // The zero seed keeps Max from throwing on an empty sequence. It also makes the result
            // zero when no datatype collects. Example: collect durations of 00:10 and 00:30 give
            // 00:30; none give 00:00.
            var instrumentationEstimatedDuration = new[]
                                                       {
                                                           TimeSpan.Zero
                                                       }.Concat(telemetryInstrumentation
                                                                   .Datatypes
                                                                   .Select(dt => dt
                                                                                .Value.Collect?.Duration ?? TimeSpan.Zero))
                                                        .Max();

            // Uses the same zero-seeded maximum, but over monitor durations only, so analyze and
            // compute durations do not count. Example: monitors of 00:05 and 01:00 give 01:00.
            var analyticsEstimatedDuration = new[]
                                                 {
                                                     TimeSpan.Zero
                                                 }.Concat(telemetryAnalytics
                                                             .Datatypes
                                                             .Select(dt => dt
                                                                          .Value.Monitor?.Duration ?? TimeSpan.Zero))
                                              .Max();

            // The Has flags come from the source model rather than from the mapped sections,
            // because an absent section still maps to a non-null empty object.
            var normalizedWorkflow = new Workflow
            {
                Timestamp = timestamp,

                Telemetry = new Telemetry
                {
                    Header                   = telemetryHeader,
                    HasInstrumentation       = jsonRoot.Workflow.Telemetry.Instrumentation is not null,
                    InstrumentationDuration  = instrumentationEstimatedDuration,
                    Instrumentation          = telemetryInstrumentation,
                    HasAnalytics             = jsonRoot.Workflow.Telemetry.Analytics is not null,
                    AnalyticsDuration        = analyticsEstimatedDuration,
                    Analytics                = telemetryAnalytics,
                    HasTransmission          = jsonRoot.Workflow.Telemetry.Transmission is not null,
                    Transmission             = telemetryTransmission
                }
            };

            return normalizedWorkflow;
        }
        catch(ArgumentException anEx)
        {
            // Logged here, then rethrown as a WorkflowValidationException that keeps the message
            // and holds the original as its inner exception. A failure already logged by
            // ComputeUpToNow is therefore logged a second time here.
            _logger.Error(anEx);
            throw new WorkflowValidationException(anEx.Message, anEx);
        }
        catch(Exception ex) when (ex is not WorkflowNormalizationException)
        {
            // Other exceptions are logged and rethrown with throw; so the original stack trace is
            // kept. A WorkflowNormalizationException skips this clause through the filter and
            // leaves Normalize without being logged here. The WorkflowValidationException thrown
            // by the clause above is not caught by this sibling clause.
            _logger.Error(ex);
            throw;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Maps the header without validating it. A null header gives an object made wholly of
    /// defaults.
    /// </summary>
    private TelemetryHeader MapTelemetryHeader(Models.TelemetryHeader sourceTelemetryHeader, string rootPropertyPath)
    {
        // Each missing header field gets a default. A missing ClientWorkflowId gets a fresh GUID,
        // so the same JSON normalized twice yields different ids.
        var telemetryHeader = new TelemetryHeader
        {
            SchemaVersion    = sourceTelemetryHeader?.SchemaVersion ?? "1.0.0",
            ClientWorkflowId = new WorkflowId(sourceTelemetryHeader?.ClientWorkflowId?.ToString() ?? Guid.NewGuid().ToString()).Value,
            Version          = sourceTelemetryHeader?.Version ?? "1.0.0",
            Name             = sourceTelemetryHeader?.Name    ?? "1.0.0"
        };

        return telemetryHeader;
    }

    /// <summary>
    /// Writes workflow-level defaults into the source model, validates the section, then maps its
    /// datatypes. Example: a WorkflowDuration omitted in the JSON is zero afterwards, both in the
    /// source model and in the result.
    /// </summary>
    private TelemetryInstrumentation MapTelemetryInstrumentation(Models.TelemetryInstrumentation sourceInstrumentation, DateTimeOffset timestamp, string rootPropertyPath)
    {
        // An absent section maps to an empty object with no datatypes.
        // Telemetry.HasInstrumentation records the absence.
        if(sourceInstrumentation is null)
        {
            return
                new TelemetryInstrumentation(null);
        }

        // These defaults are written into the caller's model, so the parsed input is changed by
        // normalizing. They must come before validation and before the datatypes are mapped,
        // because every action's Workflow inheritance reads these workflow-level values.
        sourceInstrumentation.WorkflowDuration ??= TimeSpan.Zero;
        // Binds the Midnight kind of the workflow lookback to the value of
        // timestamp.SinceMidnight(). The validator and the actions that inherit this lookback then
        // see a concrete span.
        sourceInstrumentation
           .WorkflowLookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeKind.Midnight, timestamp.SinceMidnight());
        // Runs once the Midnight binding and the duration default are in place, so the section is
        // checked with concrete values and with the timestamp used for those bindings.
        _workflowSectionValidator.Validate(sourceInstrumentation, timestamp, rootPropertyPath);

        // The datatypes are mapped after the workflow-level defaults and validation above, because
        // each action inherits from them.
        var telemetryInstrumentation = new TelemetryInstrumentation(MapTelemetryInstrumentationDatatypes(sourceInstrumentation, timestamp, rootPropertyPath))
        {
            WorkflowDuration          = sourceInstrumentation.WorkflowDuration ?? TimeSpan.Zero,
            WorkflowRetrievalOption   = sourceInstrumentation.WorkflowRetrievalOption.ValueOrDefault(TelemetryInstrumentationRetrievalOption.All)
        };

        return telemetryInstrumentation;
    }

    /// <summary>
    /// Builds the mapped datatype table keyed by collection metadata, validating each datatype
    /// entry before it is mapped.
    /// </summary>
    private Dictionary<ICollectionDatatypeMetadata, TelemetryInstrumentationDatatypeActions> MapTelemetryInstrumentationDatatypes(Models.TelemetryInstrumentation sourceInstrumentation, DateTimeOffset timestamp, string rootPropertyPath)
    {
        var telemetryInstrumentationDatatypes = new Dictionary<ICollectionDatatypeMetadata, TelemetryInstrumentationDatatypeActions>();
        var datatypesPropertyPath             = rootPropertyPath + ".Datatypes";

        // A missing Datatypes section is treated as empty, giving an empty dictionary.
        foreach(var datatypeActionsKV in (sourceInstrumentation.Datatypes ?? new Models.TelemetryInstrumentationDatatypes()))
        {
            // Paths are built by string concatenation. Example: a section path P and a key Foo
            // give P.Datatypes["Foo"], which then prefixes every error reported for that entry.
            var datatypePropertyPath = datatypesPropertyPath + "[\"" + datatypeActionsKV.Key + "\"]";

            // Checks the raw entry before its name is resolved. A problem this call reports
            // therefore comes ahead of any unknown-name error from the metadata lookup.
            _workflowSectionValidator.Validate(sourceInstrumentation, datatypeActionsKV.Key, datatypeActionsKV.Value, datatypePropertyPath);

            // Returns the resolved metadata together with the mapped actions. The metadata, not
            // the JSON name, becomes the dictionary key.
            var (datatypeMetadata,
                 telemetryInstrumentationDatatypeActions) = MapTelemetryInstrumentationDatatypeActions(sourceInstrumentation,
                                                                                                       datatypeActionsKV.Key,
                                                                                                       datatypeActionsKV.Value,
                                                                                                       timestamp,
                                                                                                       datatypePropertyPath);

            // The indexer overwrites rather than throwing, so if two names resolve to an equal
            // metadata key, the later entry silently replaces the earlier one.
            telemetryInstrumentationDatatypes[datatypeMetadata] = telemetryInstrumentationDatatypeActions;
        }

        return telemetryInstrumentationDatatypes;
    }

    /// <summary>
    /// Resolves one datatype name and maps its collect and retrieve actions. Each action is null
    /// when it is absent in the source.
    /// </summary>
    private (ICollectionDatatypeMetadata datatypeMetadata,
             TelemetryInstrumentationDatatypeActions telemetryInstrumentationDatatypeActions
            ) MapTelemetryInstrumentationDatatypeActions(Models.TelemetryInstrumentation sourceInstrumentation,
                                                         string                          datatypeName,
                                                         Models.TelemetryInstrumentationDatatypeActions sourceActions,
                                                         DateTimeOffset                                 timestamp,
                                                         string                                         rootPropertyPath)
    {
        // The instrumentation section accepts only datatypes known to the collection metadata.
        var datatypeMetadata             = GetCollectionDatatypeMetadata(datatypeName, rootPropertyPath);
        // The flavor is looked up by the raw name, separately from the metadata. It is passed to
        // the container and to each action built for this datatype.
        var telemetryDatatypeFlavor      = GetTelemetryDatatypeFlavor(datatypeName);

        // Object-initializer order means collect is mapped, validated and built before retrieve.
        // Both read the workflow-level values already defaulted in MapTelemetryInstrumentation.
        var telemetryInstrumentationDatatypeActions = new TelemetryInstrumentationDatatypeActions(datatypeMetadata, telemetryDatatypeFlavor)
        {
            Collect  = MapTelemetryInstrumentationCollectDatatypeAction(sourceInstrumentation, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Collect, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Collect, nameof(sourceActions))),
            Retrieve = MapTelemetryInstrumentationRetrieveDatatypeAction(sourceInstrumentation, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Retrieve, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Retrieve, nameof(sourceActions)))
        };

        return (datatypeMetadata, telemetryInstrumentationDatatypeActions);
    }

    /// <summary>
    /// Fills the collect action's duration inheritance into the source model, validates the action,
    /// then builds the typed action with its time range computer.
    /// </summary>
    private TelemetryInstrumentationDatatypeCollectAction? MapTelemetryInstrumentationCollectDatatypeAction(Models.TelemetryInstrumentation sourceInstrumentation, ICollectionDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, Models.TelemetryInstrumentationDatatypeCollectAction? sourceCollectAction, DateTimeOffset timestamp, string rootPropertyPath)
    {
        if (sourceCollectAction is null)
        {
            // An absent collect action stays null in the result, and Normalize then counts it as
            // zero when estimating the instrumentation duration.
            return null;
        }

        // A collect action with neither an on-demand snapshot nor its own duration inherits the
        // workflow duration. With a snapshot and no duration, Duration stays null and maps to zero
        // below.
        if (sourceCollectAction.OnDemandSnapshot is null && sourceCollectAction.Duration is null)
        {
            sourceCollectAction.Duration = new PolymorphicValue<Models.TelemetryDurationInheritableKind, TimeSpan?>(Models.TelemetryDurationInheritableKind.Workflow);
        }
        // The workflow duration was defaulted to at least zero in MapTelemetryInstrumentation, so
        // a Workflow-kind duration always resolves to a value.
        sourceCollectAction.Duration?.RegisterEnumValue(Models.TelemetryDurationInheritableKind.Workflow, sourceInstrumentation.WorkflowDuration);
        // Validation sees the action after the Workflow duration is bound, so an inherited
        // duration is checked as a concrete value.
        _workflowSectionValidator.Validate(sourceInstrumentation, datatypeMetadata, datatypeFlavor, sourceCollectAction, rootPropertyPath);

        // The computer table is keyed by the result type, not by the source model type.
        var actionType = typeof(TelemetryInstrumentationDatatypeCollectAction);

        // The computer is looked up by the concrete action type and must also implement the typed
        // interface. A missing or mistyped registration is reported as a configuration problem,
        // not against the input's property path.
        if (!_instrumentationTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeCollectAction, TelemetryInstrumentation> typedTimeRangeComputer)
        {
            // The message names the action type, for example
            // TelemetryInstrumentationDatatypeCollectAction, so the missing registration can be
            // located without an input path.
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // Example: a Workflow-kind duration with a WorkflowDuration of 00:20 resolves to 00:20,
        // while a snapshot-only action has no duration and gets zero. The default interval comes
        // from the datatype metadata, and the custom interval is copied from the source unchanged.
        var telemetryInstrumentationDatatypeCollectAction = new TelemetryInstrumentationDatatypeCollectAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            Duration               = sourceCollectAction.Duration?.AsValueOrDefault() ?? TimeSpan.Zero,
            OnDemandSnapshot       = MapOnDemandSnapshotFlagsFromSet(sourceCollectAction.OnDemandSnapshot),
            DefaultCollectionInterval = datatypeMetadata.DefaultCollectionInterval,
            CustomCollectionInterval  = sourceCollectAction.CustomCollectionInterval
        };

        return telemetryInstrumentationDatatypeCollectAction;
    }

    /// <summary>
    /// Maps model snapshot kinds to flags by enum name. A null or empty set gives None, and names
    /// with no matching flag are skipped. Enum.TryParse also accepts a numeric string, which is
    /// what ToString gives for an unnamed value, so the result is masked with All to drop bits
    /// outside the defined flags.
    /// </summary>
    private TelemetryInstrumentationCollectOnDemandSnapshotFlags MapOnDemandSnapshotFlagsFromSet(HashSet<Models.TelemetryInstrumentationCollectOnDemandSnapshotKind> onDemandSnapshot)
    {
        // Starts at None, which is also the result for a null or empty set.
        var resultFlags    = TelemetryInstrumentationCollectOnDemandSnapshotFlags.None;
        // Lifted comparison: for a null set, null > 0 is false, so the null case never reaches the
        // loop.
        var hasHighFlags   = onDemandSnapshot?.Count > 0;
        var hasValidFlags  = false;

        if (hasHighFlags)
        {
            // The null-forgiving operator relies on hasHighFlags, which is true only for a
            // non-null set.
            foreach (var flag in onDemandSnapshot!)
            {
                // Each kind is matched by its name text. Example: kinds named A and B, both
                // present in the flags enum, give A | B; a kind with no matching name leaves the
                // result unchanged.
                if(Enum.TryParse(flag.ToString(), out TelemetryInstrumentationCollectOnDemandSnapshotFlags enumFlag))
                {
                    resultFlags |= enumFlag;
                    // Records that at least one kind parsed. This gates the mask below.
                    hasValidFlags = true;
                }
            }

            if (hasValidFlags)
            {
                // When nothing parsed, the result is already None and the masking step is skipped.
                resultFlags = resultFlags & TelemetryInstrumentationCollectOnDemandSnapshotFlags.All;
            }
        }

        return resultFlags;
    }

    /// <summary>
    /// Resolves lookback inheritance for a retrieve action into the source model, binds each
    /// inheritable kind to a value, validates the action, then builds the typed action.
    /// </summary>
    private TelemetryInstrumentationDatatypeRetrieveAction? MapTelemetryInstrumentationRetrieveDatatypeAction(Models.TelemetryInstrumentation sourceInstrumentation,
                                                                                                   ICollectionDatatypeMetadata datatypeMetadata,
                                                                                                   DatatypeFlavor datatypeFlavor,
                                                                                                   Models.TelemetryInstrumentationDatatypeRetrieveAction? sourceRetrieveAction,
                                                                                                   DateTimeOffset timestamp,
                                                                                                   string rootPropertyPath)
    {
        if(sourceRetrieveAction is null)
        {
            // An absent retrieve action stays null in the datatype's actions.
            return null;
        }

        // With no lookback of its own, the action inherits whichever workflow lookbacks exist,
        // possibly both. If the workflow has neither, the action stays without a lookback and
        // without a span.
        if(!sourceRetrieveAction.LookbackRelative.IsDefined() && !sourceRetrieveAction.LookbackFrom.IsDefined())
        {
            if (sourceInstrumentation.WorkflowLookbackRelative is not null)
            {
                sourceRetrieveAction.LookbackRelative = new PolymorphicValue<Models.TelemetryLookbackRelativeInheritableKind, TimeSpan?>(Models.TelemetryLookbackRelativeInheritableKind.Workflow);
            }
            if (sourceInstrumentation.WorkflowLookbackFrom is not null)
            {
                sourceRetrieveAction.LookbackFrom = new PolymorphicValue<Models.TelemetryLookbackFromInheritableKind, DateTimeOffset?>(Models.TelemetryLookbackFromInheritableKind.Workflow);
            }
        }
        // An action that has a lookback start but no span inherits the workflow span when one is
        // defined, and otherwise defaults to UpToNow.
        if(sourceRetrieveAction.LookbackRelative.IsDefined() || sourceRetrieveAction.LookbackFrom.IsDefined())
        {
            if(!sourceRetrieveAction.LookbackSpan.IsDefined())
            {
                sourceRetrieveAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(sourceInstrumentation.WorkflowLookbackSpan.IsDefined() ? Models.TelemetryLookbackSpanInheritableKind.Workflow : Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
        }

        // Binds the action's Workflow kind to the workflow relative value. That value already had
        // its own Midnight kind resolved in MapTelemetryInstrumentation, so an action inheriting a
        // Midnight workflow lookback gets a concrete span.
        sourceRetrieveAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Workflow,    sourceInstrumentation.WorkflowLookbackRelative?.AsValueOrDefault());
        // An action that names Midnight itself gets timestamp.SinceMidnight(), computed from the
        // same timestamp as the workflow-level binding.
        sourceRetrieveAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Midnight,    timestamp.SinceMidnight());
        // The Workflow kind of LookbackFrom resolves to the workflow's WorkflowLookbackFrom.
        sourceRetrieveAction.LookbackFrom?.RegisterEnumValue(Models.TelemetryLookbackFromInheritableKind.Workflow,             sourceInstrumentation.WorkflowLookbackFrom);
        // A span that inherits from the workflow cannot take a value when the workflow span is
        // itself UpToNow. In that case the action is switched to its own UpToNow, which gets the
        // computed value at the UpToNow registration below. Otherwise it is bound to the workflow
        // span's value.
        if(sourceRetrieveAction.LookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanInheritableKind.Workflow)
        {
            if (sourceInstrumentation.WorkflowLookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanKind.UpToNow)
            {
                sourceRetrieveAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
            else
            {
                // Example: a workflow span of 02:00 gives an inheriting action a span of 02:00.
                sourceRetrieveAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.Workflow, sourceInstrumentation.WorkflowLookbackSpan?.AsValueOrDefault());
            }
        }
        // The null-conditional call skips its argument too, so ComputeUpToNow runs only when a
        // LookbackSpan exists. It must stay after the Workflow and Midnight registrations above,
        // because it reads the already resolved LookbackRelative or LookbackFrom. Any action that
        // ends up with a LookbackSpan needs one of those two defined, or ComputeUpToNow throws.
        sourceRetrieveAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.UpToNow,       ComputeUpToNow(sourceRetrieveAction, timestamp, rootPropertyPath));
        // Validates after every binding, including the computed UpToNow span, with the timestamp
        // used to compute it.
        _workflowSectionValidator.Validate(sourceInstrumentation, datatypeMetadata, datatypeFlavor, sourceRetrieveAction, timestamp, rootPropertyPath);

        // Same typed lookup as for collect actions, here for the retrieve action type.
        var actionType = typeof(TelemetryInstrumentationDatatypeRetrieveAction);

        if (!_instrumentationTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryInstrumentationDatatypeRetrieveAction, TelemetryInstrumentation> typedTimeRangeComputer)
        {
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // Lookbacks and span stay null when the action neither has them nor inherits them. The
        // retrieval option falls back to the workflow option through
        // MapTelemetryInstrumentationRetrievalOption.
        var telemetryInstrumentationDatatypeRetrieveAction = new TelemetryInstrumentationDatatypeRetrieveAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            LookbackRelative  = sourceRetrieveAction.LookbackRelative?.AsValueOrDefault(),
            LookbackFrom      = sourceRetrieveAction.LookbackFrom?.AsValueOrDefault(),
            LookbackSpan      = sourceRetrieveAction.LookbackSpan?.AsValueOrDefault(),
            RetrievalOption   = MapTelemetryInstrumentationRetrievalOption(sourceInstrumentation.WorkflowRetrievalOption,
                                                                           sourceRetrieveAction.RetrievalOption,
                                                                           PropertyPath.Of(rootPropertyPath, sourceRetrieveAction, x => x.RetrievalOption, nameof(sourceRetrieveAction)))
        };

        return telemetryInstrumentationDatatypeRetrieveAction;
    }

    /// <summary>
    /// Turns the action's inheritable retrieval option into a concrete option.
    /// </summary>
    private TelemetryInstrumentationRetrievalOption MapTelemetryInstrumentationRetrievalOption(TelemetryInstrumentationRetrievalOption? workflowRetrievalOption,
                                                                                               Models.TelemetryInstrumentationRetrievalOptionInheritableKind? retrievalOption,
                                                                                               string propertyPath)
    {
        // A missing option means Workflow. That yields the workflow option, or All when the
        // workflow has none.
        retrievalOption = retrievalOption ?? Models.TelemetryInstrumentationRetrievalOptionInheritableKind.Workflow;

        TelemetryInstrumentationRetrievalOption result;
        // The explicit options All, LastSample and LastSamplePerDay map one to one, whatever the
        // workflow option is.
        if (retrievalOption is Models.TelemetryInstrumentationRetrievalOptionInheritableKind.All)
        {
            result = TelemetryInstrumentationRetrievalOption.All;
        }
        else if(retrievalOption is Models.TelemetryInstrumentationRetrievalOptionInheritableKind.Workflow)
        {
            // Example: a workflow option of LastSamplePerDay with an action option of Workflow
            // gives LastSamplePerDay; an unset workflow option gives All.
            result = workflowRetrievalOption ?? TelemetryInstrumentationRetrievalOption.All;
        }
        else if (retrievalOption is Models.TelemetryInstrumentationRetrievalOptionInheritableKind.LastSample)
        {
            result = TelemetryInstrumentationRetrievalOption.LastSample;
        }
        else if (retrievalOption is Models.TelemetryInstrumentationRetrievalOptionInheritableKind.LastSamplePerDay)
        {
            result = TelemetryInstrumentationRetrievalOption.LastSamplePerDay;
        }
        else
        {
            // Any other enum value is an input error reported against this property path.
            throw new ArgumentException($"Unssuported value of \"{retrievalOption}\" for \"{propertyPath}\".", propertyPath);
        }

        return result;
    }

    /// <summary>
    /// An absent section maps to an empty object with no datatypes. Telemetry.HasAnalytics records
    /// the absence.
    /// </summary>
    private TelemetryAnalytics MapTelemetryAnalytics(Models.TelemetryAnalytics sourceAnalytics, DateTimeOffset timestamp, string rootPropertyPath)
    {
        if (sourceAnalytics is null)
        {
            return
                new TelemetryAnalytics(null);
        }

        // These defaults are written into the caller's model. They must precede validation and
        // datatype mapping, since each action's Workflow inheritance reads them.
        sourceAnalytics.WorkflowDuration ??= TimeSpan.Zero;
        // Binds the Midnight kind of the analytics workflow lookback, as for instrumentation, so
        // analytics actions that inherit it see a concrete span.
        sourceAnalytics
           .WorkflowLookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeKind.Midnight, timestamp.SinceMidnight());
        // Section-level check after the defaults, using the timestamp from the Midnight binding.
        _workflowSectionValidator.Validate(sourceAnalytics, timestamp, rootPropertyPath);

        // Unlike instrumentation, analytics also carries a WorkflowDate. It is copied without a
        // default, and actions with a Workflow-kind Date resolve to it.
        var telemetryAnalytics = new TelemetryAnalytics(MapTelemetryAnalyticsDatatypes(sourceAnalytics, timestamp, rootPropertyPath))
        {
            WorkflowDate              = sourceAnalytics.WorkflowDate,
            WorkflowDuration          = sourceAnalytics.WorkflowDuration ?? TimeSpan.Zero,
            WorkflowRetrievalOption   = sourceAnalytics.WorkflowRetrievalOption.ValueOrDefault(TelemetryAnalyticsRetrievalOption.All)
        };

        return telemetryAnalytics;
    }

    /// <summary>
    /// Builds the analytics datatype table keyed by general metadata, since an analytics entry may
    /// name either analysis or alert metadata.
    /// </summary>
    private Dictionary<IDatatypeMetadata, TelemetryAnalyticsDatatypeActions> MapTelemetryAnalyticsDatatypes(Models.TelemetryAnalytics sourceAnalytics, DateTimeOffset timestamp, string rootPropertyPath)
    {
        var telemetryAnalyticsDatatypes = new Dictionary<IDatatypeMetadata, TelemetryAnalyticsDatatypeActions>();
        var datatypesPropertyPath       = rootPropertyPath + ".Datatypes";

        // A missing Datatypes section gives an empty dictionary.
        foreach(var datatypeActionsKV in (sourceAnalytics.Datatypes ?? new Models.TelemetryAnalyticsDatatypes()))
        {
            // Example: a key Foo gives the section path followed by .Datatypes["Foo"].
            var datatypePropertyPath = datatypesPropertyPath + "[\"" + datatypeActionsKV.Key + "\"]";

            // Checks the raw entry before its name is resolved, as in the instrumentation section.
            _workflowSectionValidator.Validate(sourceAnalytics, datatypeActionsKV.Key, datatypeActionsKV.Value, datatypePropertyPath);

            var (datatypeMetadata,
                 telemetryAnalyticsDatatypeActions) = MapTelemetryAnalyticsDatatypeActions(sourceAnalytics,
                                                                                                       datatypeActionsKV.Key,
                                                                                                       datatypeActionsKV.Value,
                                                                                                       timestamp,
                                                                                                       datatypePropertyPath);

            // Equal metadata keys overwrite, so a later entry replaces an earlier one.
            telemetryAnalyticsDatatypes[datatypeMetadata] = telemetryAnalyticsDatatypeActions;
        }

        return telemetryAnalyticsDatatypes;
    }

    /// <summary>
    /// Resolves one analytics datatype and maps its four actions. Each action is null when it is
    /// absent in the source.
    /// </summary>
    private (IDatatypeMetadata datatypeMetadata,
             TelemetryAnalyticsDatatypeActions telemetryAnalyticsDatatypeActions
            ) MapTelemetryAnalyticsDatatypeActions(Models.TelemetryAnalytics sourceAnalytics,
                                                                               string                          datatypeName,
                                                                               Models.TelemetryAnalyticsDatatypeActions sourceActions,
                                                                               DateTimeOffset                  timestamp,
                                                                               string                          rootPropertyPath)
    {
        // The analytics section accepts any datatype whose metadata is analysis or alert metadata,
        // not only collection metadata.
        var datatypeMetadata            = GetAnalysisSectionSupportedDatatypeMetadata(datatypeName, rootPropertyPath);
        // The flavor comes from the raw name, as in the instrumentation section.
        var telemetryDatatypeFlavor     = GetTelemetryDatatypeFlavor(datatypeName);

        // Actions are mapped in initializer order: analyze, compute, monitor, retrieve. Each reads
        // the same analytics workflow values.
        var telemetryAnalyticsDatatypeActions = new TelemetryAnalyticsDatatypeActions(datatypeMetadata, telemetryDatatypeFlavor)
        {
            Analyze = MapTelemetryAnalyticsAnalyzeDatatypeAction(sourceAnalytics, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Analyze, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Analyze, nameof(sourceActions))),
            Compute = MapTelemetryAnalyticsComputeDatatypeAction(sourceAnalytics, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Compute, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Compute, nameof(sourceActions))),
            Monitor = MapTelemetryAnalyticsMonitorDatatypeAction(sourceAnalytics, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Monitor, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Monitor, nameof(sourceActions))),
            Retrieve = MapTelemetryAnalyticsRetrieveDatatypeAction(sourceAnalytics, datatypeMetadata, telemetryDatatypeFlavor, sourceActions.Retrieve, timestamp, PropertyPath.Of(rootPropertyPath, sourceActions, x => x.Retrieve, nameof(sourceActions)))
        };

        return (datatypeMetadata, telemetryAnalyticsDatatypeActions);
    }

    /// <summary>
    /// Resolves an analyze action's lookback, date and duration inheritance into the source model,
    /// validates the action, then builds the typed action.
    /// </summary>
    private TelemetryAnalyticsDatatypeAnalyzeAction MapTelemetryAnalyticsAnalyzeDatatypeAction(
        Models.TelemetryAnalytics                                sourceAnalytics,
        IDatatypeMetadata                                        datatypeMetadata,
        DatatypeFlavor                                           datatypeFlavor,
        Models.TelemetryAnalyticsDatatypeAnalyzeAction? sourceAnalyzeAction,
        DateTimeOffset                                           timestamp,
        string                                                   rootPropertyPath)
    {
        if(sourceAnalyzeAction is null)
        {
            return null;
        }

        // Only an AllComplete on-demand analysis with no lookback of its own inherits the workflow
        // lookbacks. Other on-demand values keep exactly what the action gives.
        if(sourceAnalyzeAction.OnDemandAnalysis == Models.TelemetryAnalyticsAnalyzeOnDemandAnalysisType.AllComplete &&
           !sourceAnalyzeAction.LookbackRelative.IsDefined() && !sourceAnalyzeAction.LookbackFrom.IsDefined())
        {
            if (sourceAnalytics.WorkflowLookbackRelative is not null)
            {
                sourceAnalyzeAction.LookbackRelative = new PolymorphicValue<Models.TelemetryLookbackRelativeInheritableKind, TimeSpan?>(Models.TelemetryLookbackRelativeInheritableKind.Workflow);
            }
            if (sourceAnalytics.WorkflowLookbackFrom is not null)
            {
                sourceAnalyzeAction.LookbackFrom = new PolymorphicValue<Models.TelemetryLookbackFromInheritableKind, DateTimeOffset?>(Models.TelemetryLookbackFromInheritableKind.Workflow);
            }
        }
        else if(sourceAnalyzeAction.OnDemandAnalysis is null && sourceAnalyzeAction.Duration is null)
        {
            // Taken only when the branch above is not and the action has neither an on-demand
            // analysis nor its own duration. Example: with a WorkflowDuration of 00:30, such an
            // action ends with a Duration of 00:30 after the registration below. Any action with a
            // non-null OnDemandAnalysis keeps its duration as given, which maps to zero when
            // absent.
            sourceAnalyzeAction.Duration = new PolymorphicValue<Models.TelemetryDurationInheritableKind, TimeSpan?>(Models.TelemetryDurationInheritableKind.Workflow);
        }

        // An action with a lookback start but no span gets one: Workflow when the analytics
        // workflow span is defined, otherwise UpToNow.
        if(sourceAnalyzeAction.LookbackRelative.IsDefined() || sourceAnalyzeAction.LookbackFrom.IsDefined())
        {
            if(!sourceAnalyzeAction.LookbackSpan.IsDefined())
            {
                sourceAnalyzeAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(sourceAnalytics.WorkflowLookbackSpan.IsDefined() ? Models.TelemetryLookbackSpanInheritableKind.Workflow : Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
        }
        // Date and Duration of kind Workflow resolve to the analytics workflow values.
        // WorkflowDuration was defaulted to at least zero in MapTelemetryAnalytics.
        sourceAnalyzeAction.Date?.RegisterEnumValue(Models.TelemetryDateInheritableKind.Workflow, sourceAnalytics.WorkflowDate);
        sourceAnalyzeAction.Duration?.RegisterEnumValue(Models.TelemetryDurationInheritableKind.Workflow, sourceAnalytics.WorkflowDuration);
        // Binds the Workflow relative kind to the analytics workflow value, whose own Midnight
        // kind was bound in MapTelemetryAnalytics.
        sourceAnalyzeAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackRelative?.AsValueOrDefault());
        // An action that names Midnight directly gets timestamp.SinceMidnight().
        sourceAnalyzeAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Midnight, timestamp.SinceMidnight());
        // The Workflow kind of LookbackFrom resolves to the analytics WorkflowLookbackFrom.
        sourceAnalyzeAction.LookbackFrom?.RegisterEnumValue(Models.TelemetryLookbackFromInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackFrom);
        // A Workflow-kind span becomes the action's own UpToNow when the workflow span is UpToNow,
        // and otherwise copies the workflow span. Example: a workflow span of 01:00 gives the
        // inheriting action 01:00.
        if(sourceAnalyzeAction.LookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanInheritableKind.Workflow)
        {
            if (sourceAnalytics.WorkflowLookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanKind.UpToNow)
            {
                sourceAnalyzeAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
            else
            {
                sourceAnalyzeAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackSpan?.AsValueOrDefault());
            }
        }

        // As in the instrumentation retrieve action, UpToNow is computed last, and only when a
        // span exists.
        sourceAnalyzeAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.UpToNow, ComputeUpToNow(sourceAnalyzeAction, timestamp, rootPropertyPath));
        // Validated after all bindings, including UpToNow, with the same timestamp.
        _workflowSectionValidator.Validate(sourceAnalytics, datatypeMetadata, datatypeFlavor, sourceAnalyzeAction, timestamp, rootPropertyPath);

        // Looked up in the analytics table, with the same typed check as for the other actions.
        var actionType = typeof(TelemetryAnalyticsDatatypeAnalyzeAction);

        if (!_analyticsTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeAnalyzeAction, TelemetryAnalytics> typedTimeRangeComputer)
        {
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // Lookbacks, span and Date are null when they are neither given nor inherited. Duration
        // falls back to zero, and OnDemandAnalysis is copied unchanged.
        var telemetryAnalyticsDatatypeAnalyzeAction = new TelemetryAnalyticsDatatypeAnalyzeAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            LookbackRelative         = sourceAnalyzeAction.LookbackRelative?.AsValueOrDefault(),
            LookbackFrom             = sourceAnalyzeAction.LookbackFrom?.AsValueOrDefault(),
            LookbackSpan             = sourceAnalyzeAction.LookbackSpan?.AsValueOrDefault(),
            Duration                 = sourceAnalyzeAction.Duration?.AsValueOrDefault() ?? TimeSpan.Zero,
            OnDemandAnalysis         = sourceAnalyzeAction.OnDemandAnalysis,
            Date                     = sourceAnalyzeAction.Date?.AsValueOrDefault()
        };

        return telemetryAnalyticsDatatypeAnalyzeAction;
    }

    /// <summary>
    /// Compute actions follow the same steps as analyze actions, keyed on OnDemandComputation
    /// instead of OnDemandAnalysis.
    /// </summary>
    private TelemetryAnalyticsDatatypeComputeAction MapTelemetryAnalyticsComputeDatatypeAction(
        Models.TelemetryAnalytics                                sourceAnalytics,
        IDatatypeMetadata                                        datatypeMetadata,
        DatatypeFlavor                                           datatypeFlavor,
        Models.TelemetryAnalyticsDatatypeComputeAction? sourceComputeAction,
        DateTimeOffset                                           timestamp,
        string                                                   rootPropertyPath)
    {
        if(sourceComputeAction is null)
        {
            return null;
        }

        // Same inheritance as for analyze actions, keyed on AllComplete on-demand computation.
        if(sourceComputeAction.OnDemandComputation == TelemetryAnalyticsComputeOnDemandComputationType.AllComplete &&
           !sourceComputeAction.LookbackRelative.IsDefined() && !sourceComputeAction.LookbackFrom.IsDefined())
        {
            if (sourceAnalytics.WorkflowLookbackRelative is not null)
            {
                sourceComputeAction.LookbackRelative = new PolymorphicValue<Models.TelemetryLookbackRelativeInheritableKind, TimeSpan?>(Models.TelemetryLookbackRelativeInheritableKind.Workflow);
            }
            if (sourceAnalytics.WorkflowLookbackFrom is not null)
            {
                sourceComputeAction.LookbackFrom = new PolymorphicValue<Models.TelemetryLookbackFromInheritableKind, DateTimeOffset?>(Models.TelemetryLookbackFromInheritableKind.Workflow);
            }
        }
        else if(sourceComputeAction.OnDemandComputation is null && sourceComputeAction.Duration is null)
        {
            // Example: with no on-demand computation, no duration and a WorkflowDuration of 00:10,
            // the action gets a Duration of 00:10. Any on-demand value leaves the duration as
            // given.
            sourceComputeAction.Duration = new PolymorphicValue<Models.TelemetryDurationInheritableKind, TimeSpan?>(Models.TelemetryDurationInheritableKind.Workflow);
        }
        // A compute action with a lookback start and no span gets Workflow if the analytics
        // workflow span is defined, otherwise UpToNow.
        if(sourceComputeAction.LookbackRelative.IsDefined() || sourceComputeAction.LookbackFrom.IsDefined())
        {
            if(!sourceComputeAction.LookbackSpan.IsDefined())
            {
                sourceComputeAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(sourceAnalytics.WorkflowLookbackSpan.IsDefined() ? Models.TelemetryLookbackSpanInheritableKind.Workflow : Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
        }
        // The Date and Duration Workflow kinds resolve to the analytics WorkflowDate and
        // WorkflowDuration.
        sourceComputeAction.Date?.RegisterEnumValue(Models.TelemetryDateInheritableKind.Workflow, sourceAnalytics.WorkflowDate);
        sourceComputeAction.Duration?.RegisterEnumValue(Models.TelemetryDurationInheritableKind.Workflow, sourceAnalytics.WorkflowDuration);
        // The relative Workflow kind takes the workflow value already resolved for Midnight. The
        // action's own Midnight kind is bound on the next line.
        sourceComputeAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackRelative?.AsValueOrDefault());
        sourceComputeAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Midnight, timestamp.SinceMidnight());
        sourceComputeAction.LookbackFrom?.RegisterEnumValue(Models.TelemetryLookbackFromInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackFrom);
        // A Workflow-kind span is switched to UpToNow when the workflow span is UpToNow, and is
        // otherwise copied from the workflow span.
        if(sourceComputeAction.LookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanInheritableKind.Workflow)
        {
            if (sourceAnalytics.WorkflowLookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanKind.UpToNow)
            {
                sourceComputeAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
            else
            {
                sourceComputeAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackSpan?.AsValueOrDefault());
            }
        }

        // UpToNow is computed after the lookback registrations it depends on, and only when a span
        // exists.
        sourceComputeAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.UpToNow, ComputeUpToNow(sourceComputeAction, timestamp, rootPropertyPath));
        // Validated once every kind is bound.
        _workflowSectionValidator.Validate(sourceAnalytics, datatypeMetadata, datatypeFlavor, sourceComputeAction, timestamp, rootPropertyPath);

        // Looked up by the compute action type in the analytics table.
        var actionType = typeof(TelemetryAnalyticsDatatypeComputeAction);

        if (!_analyticsTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeComputeAction, TelemetryAnalytics> typedTimeRangeComputer)
        {
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // Same field mapping as for analyze actions, with OnDemandComputation copied unchanged.
        var telemetryAnalyticsDatatypeComputeAction = new TelemetryAnalyticsDatatypeComputeAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            LookbackRelative      = sourceComputeAction.LookbackRelative?.AsValueOrDefault(),
            LookbackFrom          = sourceComputeAction.LookbackFrom?.AsValueOrDefault(),
            LookbackSpan          = sourceComputeAction.LookbackSpan?.AsValueOrDefault(),
            Duration              = sourceComputeAction.Duration?.AsValueOrDefault() ?? TimeSpan.Zero,
            OnDemandComputation   = sourceComputeAction.OnDemandComputation,
            Date                  = sourceComputeAction.Date?.AsValueOrDefault()
        };

        return telemetryAnalyticsDatatypeComputeAction;
    }

    /// <summary>
    /// Monitor actions carry only a duration, so no lookback or date inheritance applies.
    /// </summary>
    private TelemetryAnalyticsDatatypeMonitorAction? MapTelemetryAnalyticsMonitorDatatypeAction(
        Models.TelemetryAnalytics                                sourceAnalytics,
        IDatatypeMetadata                                        datatypeMetadata,
        DatatypeFlavor                                           datatypeFlavor,
        Models.TelemetryAnalyticsDatatypeMonitorAction? sourceMonitorAction,
        DateTimeOffset                                           timestamp,
        string                                                   rootPropertyPath)
    {
        if(sourceMonitorAction is null)
        {
            // An absent monitor action is null and counts as zero in Normalize's analytics
            // duration estimate.
            return null;
        }

        // A monitor action always has a duration: either its own, or the workflow duration
        // registered next.
        if (sourceMonitorAction.Duration is null)
        {
            sourceMonitorAction.Duration = new PolymorphicValue<Models.TelemetryDurationInheritableKind, TimeSpan?>(Models.TelemetryDurationInheritableKind.Workflow);
        }
        // Example: a WorkflowDuration of 00:45 gives an inheriting monitor 00:45, and that value
        // feeds the analytics duration estimate in Normalize.
        sourceMonitorAction.Duration?.RegisterEnumValue(Models.TelemetryDurationInheritableKind.Workflow, sourceAnalytics.WorkflowDuration);
        // This check gets no timestamp, because the monitor has no timestamp-bound values to
        // resolve.
        _workflowSectionValidator.Validate(sourceAnalytics, datatypeMetadata, datatypeFlavor, sourceMonitorAction, rootPropertyPath);

        var actionType = typeof(TelemetryAnalyticsDatatypeMonitorAction);

        // Typed lookup for the monitor action type.
        if (!_analyticsTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeMonitorAction, TelemetryAnalytics> typedTimeRangeComputer)
        {
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // Only the duration reaches the typed action.
        var telemetryAnalyticsDatatypeMonitorAction = new TelemetryAnalyticsDatatypeMonitorAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            Duration = sourceMonitorAction.Duration?.AsValueOrDefault() ?? TimeSpan.Zero
        };

        return telemetryAnalyticsDatatypeMonitorAction;
    }

    /// <summary>
    /// Analytics retrieve actions follow the instrumentation retrieve steps, but against the
    /// analytics workflow values.
    /// </summary>
    private TelemetryAnalyticsDatatypeRetrieveAction? MapTelemetryAnalyticsRetrieveDatatypeAction(
        Models.TelemetryAnalytics                                  sourceAnalytics,
        IDatatypeMetadata                                          datatypeMetadata,
        DatatypeFlavor                                             datatypeFlavor,
        Models.TelemetryAnalyticsDatatypeRetrieveAction? sourceRetrieveAction,
        DateTimeOffset                                             timestamp,
        string                                                     rootPropertyPath)
    {
        if(sourceRetrieveAction is null)
        {
            return null;
        }

        // Same lookback and span inheritance as the instrumentation retrieve action, using the
        // analytics workflow values.
        if(!sourceRetrieveAction.LookbackRelative.IsDefined() && !sourceRetrieveAction.LookbackFrom.IsDefined())
        {
            if (sourceAnalytics.WorkflowLookbackRelative is not null)
            {
                sourceRetrieveAction.LookbackRelative = new PolymorphicValue<Models.TelemetryLookbackRelativeInheritableKind, TimeSpan?>(Models.TelemetryLookbackRelativeInheritableKind.Workflow);
            }
            if (sourceAnalytics.WorkflowLookbackFrom is not null)
            {
                sourceRetrieveAction.LookbackFrom = new PolymorphicValue<Models.TelemetryLookbackFromInheritableKind, DateTimeOffset?>(Models.TelemetryLookbackFromInheritableKind.Workflow);
            }
        }
        // The span defaults to Workflow when the analytics workflow span is defined, otherwise to
        // UpToNow.
        if(sourceRetrieveAction.LookbackRelative.IsDefined() || sourceRetrieveAction.LookbackFrom.IsDefined())
        {
            if(!sourceRetrieveAction.LookbackSpan.IsDefined())
            {
                sourceRetrieveAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(sourceAnalytics.WorkflowLookbackSpan.IsDefined() ? Models.TelemetryLookbackSpanInheritableKind.Workflow : Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
        }
        // The relative Workflow kind takes the analytics workflow value. The Midnight kind is
        // bound next to timestamp.SinceMidnight().
        sourceRetrieveAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Workflow,    sourceAnalytics.WorkflowLookbackRelative?.AsValueOrDefault());
        sourceRetrieveAction.LookbackRelative?.RegisterEnumValue(Models.TelemetryLookbackRelativeInheritableKind.Midnight,    timestamp.SinceMidnight());
        // The Workflow kind of LookbackFrom resolves to the analytics WorkflowLookbackFrom.
        sourceRetrieveAction.LookbackFrom?.RegisterEnumValue(Models.TelemetryLookbackFromInheritableKind.Workflow,             sourceAnalytics.WorkflowLookbackFrom);
        // A Workflow-kind span follows the workflow span, or becomes the action's own UpToNow when
        // the workflow span is UpToNow.
        if(sourceRetrieveAction.LookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanInheritableKind.Workflow)
        {
            if (sourceAnalytics.WorkflowLookbackSpan?.AsEnumOrNull() == Models.TelemetryLookbackSpanKind.UpToNow)
            {
                sourceRetrieveAction.LookbackSpan = new PolymorphicValue<Models.TelemetryLookbackSpanInheritableKind, TimeSpan?>(Models.TelemetryLookbackSpanInheritableKind.UpToNow);
            }
            else
            {
                sourceRetrieveAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.Workflow, sourceAnalytics.WorkflowLookbackSpan?.AsValueOrDefault());
            }
        }
        // UpToNow is computed last and only when a span exists, after the lookback values it reads
        // are registered.
        sourceRetrieveAction.LookbackSpan?.RegisterEnumValue(Models.TelemetryLookbackSpanInheritableKind.UpToNow,       ComputeUpToNow(sourceRetrieveAction, timestamp, rootPropertyPath));
        // Validated after every binding.
        _workflowSectionValidator.Validate(sourceAnalytics, datatypeMetadata, datatypeFlavor, sourceRetrieveAction, timestamp, rootPropertyPath);

        // Typed lookup for the analytics retrieve action type.
        var actionType = typeof(TelemetryAnalyticsDatatypeRetrieveAction);

        if (!_analyticsTimeRangeComputers.TryGetValue(actionType, out var timeRangeComputer) ||
            timeRangeComputer is not IDatatypeActionTimeRangeComputer<TelemetryAnalyticsDatatypeRetrieveAction, TelemetryAnalytics> typedTimeRangeComputer)
        {
            throw new WorkflowConfigurationException($"There is no time range computer provided for {actionType.Name} datatype action type");
        }

        // The retrieval option is resolved by MapTelemetryAnalyticsRetrievalOption against the
        // analytics workflow option.
        var telemetryInstrumentationDatatypeRetrieveAction = new TelemetryAnalyticsDatatypeRetrieveAction(datatypeMetadata, datatypeFlavor, typedTimeRangeComputer)
        {
            LookbackRelative  = sourceRetrieveAction.LookbackRelative?.AsValueOrDefault(),
            LookbackFrom      = sourceRetrieveAction.LookbackFrom?.AsValueOrDefault(),
            LookbackSpan      = sourceRetrieveAction.LookbackSpan?.AsValueOrDefault(),
            RetrievalOption   = MapTelemetryAnalyticsRetrievalOption(sourceAnalytics.WorkflowRetrievalOption,
                                                                     sourceRetrieveAction.RetrievalOption,
                                                                     PropertyPath.Of(rootPropertyPath, sourceRetrieveAction, x => x.RetrievalOption, nameof(sourceRetrieveAction)))
        };

        return telemetryInstrumentationDatatypeRetrieveAction;
    }

    /// <summary>
    /// Same inheritance rule as the instrumentation version, with three extra daily options.
    /// </summary>
    private TelemetryAnalyticsRetrievalOption MapTelemetryAnalyticsRetrievalOption(TelemetryAnalyticsRetrievalOption?                  workflowRetrievalOption,
                                                                                   Models.TelemetryAnalyticsRetrievalOptionInheritableKind? retrievalOption,
                                                                                   string                                   propertyPath)
    {
        // A missing option means Workflow. That yields the workflow option, or All when the
        // workflow has none.
        retrievalOption ??= Models.TelemetryAnalyticsRetrievalOptionInheritableKind.Workflow;

        TelemetryAnalyticsRetrievalOption result;

        // Explicit options map one to one, whatever the workflow option is.
        if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.All)
        {
            result = TelemetryAnalyticsRetrievalOption.All;
        }
        else if(retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.Workflow) 
        {
            // Example: a workflow option of AllDaily with an action option of Workflow gives
            // AllDaily; no workflow option gives All.
            result = workflowRetrievalOption ?? TelemetryAnalyticsRetrievalOption.All;
        }
        else if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.LastSample) 
        {
            result = TelemetryAnalyticsRetrievalOption.LastSample;
        }
        else if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.LastSamplePerDay) 
        {
            result = TelemetryAnalyticsRetrievalOption.LastSamplePerDay;
        }
        else if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.AllDaily) 
        {
            // AllDaily, LastDailySample and LastDailySamplePerDay have no counterpart in the
            // instrumentation retrieval mapping of this class.
            result = TelemetryAnalyticsRetrievalOption.AllDaily;
        }
        else if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySample) 
        {
            result = TelemetryAnalyticsRetrievalOption.LastDailySample;
        }
        else if (retrievalOption is Models.TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySamplePerDay) 
        {
            result = TelemetryAnalyticsRetrievalOption.LastDailySamplePerDay;
        }
        else
        {
            // Any other enum value is an input error reported against this property path.
            throw new ArgumentException($"Unssuported value of \"{retrievalOption}\" for \"{propertyPath}\".", propertyPath);
        }

        return result;
    }

    /// <summary>
    /// Maps transmission schedules after the section is validated. Unlike the instrumentation and
    /// analytics mappers, it writes no defaults into the source model.
    /// </summary>
    private TelemetryTransmission MapTelemetryTransmission(Models.Telemetry sourceTelemetry, Models.TelemetryTransmission? transmission, DateTimeOffset timestamp, string rootPropertyPath)
    {
        // An absent transmission section maps to an empty object. Telemetry.HasTransmission
        // records the absence.
        if(transmission is null)
        {
            return new TelemetryTransmission(null);
        }

        // The whole telemetry section is passed so schedules can be validated together with the
        // other sections before they are mapped.
        _workflowSectionValidator.Validate(sourceTelemetry, transmission, timestamp, rootPropertyPath);
        // Schedules are mapped under the section path's Schedules property, so their errors carry
        // that prefix.
        var telemetryTransmission = new TelemetryTransmission(MapTelemetryTransmissionSchedules(transmission.Schedules, PropertyPath.Of(rootPropertyPath, transmission, x => x.Schedules, nameof(transmission))));

        return telemetryTransmission;
    }

    /// <summary>
    /// Builds the mapped schedule table keyed by schedule name, in the source's enumeration order.
    /// </summary>
    private Dictionary<string, TelemetryTransmissionSchedule> MapTelemetryTransmissionSchedules(Models.TelemetryTransmissionSchedules sourceTransmissionSchedules, string rootPropertyPath)
    {
        var telemetryTransmissionSchedules = new Dictionary<string, TelemetryTransmissionSchedule>();

        foreach(var scheduleKV in sourceTransmissionSchedules)
        {
            // Example: a schedule named Daily gives the schedules path followed by ["Daily"].
            var schedulePropertyPath = rootPropertyPath + "[\"" + scheduleKV.Key + "\"]";
            // Indexer assignment, so a repeated name would replace the earlier schedule.
            telemetryTransmissionSchedules[scheduleKV.Key] = MapTelemetryTransmissionSchedule(scheduleKV, schedulePropertyPath);
        }

        return telemetryTransmissionSchedules;
    }

    /// <summary>
    /// Resolves the three datatype name lists of one schedule to metadata sets and copies the
    /// schedule settings.
    /// </summary>
    private TelemetryTransmissionSchedule MapTelemetryTransmissionSchedule(KeyValuePair<string, Models.TelemetryTransmissionSchedule> scheduleKv, string rootPropertyPath)
    {
        var sourceTransmissionSchedule       = scheduleKv.Value;
        // Each list is a set, so a datatype named twice is kept once without error. A missing list
        // is treated as empty.
        var collectionDatatypesMetadata      = new HashSet<ICollectionDatatypeMetadata>();
        // The index is reset to zero before each of the three lists.
        var datatypeIndex                    = 0;

        foreach(var datatypeName in (sourceTransmissionSchedule.CollectionDatatypes ?? new HashSet<string>()))
        {
            // The index is the position in the set's enumeration order and appears only in error
            // paths.
            var datatypePropertyPath = $"{rootPropertyPath}[{datatypeIndex}]";
            // An unknown name throws an ArgumentException carrying the indexed path. Example: the
            // third name yields the schedule path followed by [2].
            collectionDatatypesMetadata.Add(GetCollectionDatatypeMetadata(datatypeName, datatypePropertyPath));
            datatypeIndex++;
        }

        // Analysis names are resolved only against the analysis metadata, unlike the analytics
        // section, which also accepts alert metadata.
        var analysisDatatypesMetadata = new HashSet<IAnalysisDatatypeMetadata>();
        datatypeIndex = 0;

        foreach(var datatypeName in (sourceTransmissionSchedule.AnalysisDatatypes ?? new HashSet<string>()))
        {
            var datatypePropertyPath = $"{rootPropertyPath}[{datatypeIndex}]";
            // An unknown analysis name fails the same way, with the indexed path.
            analysisDatatypesMetadata.Add(GetAnalysisDatatypeMetadata(datatypeName, datatypePropertyPath));
            datatypeIndex++;
        }

        // Alert names resolve against the alert metadata only.
        var alertDatatypesMetadata = new HashSet<IAlertDatatypeMetadata>();
        datatypeIndex = 0;

        foreach(var datatypeName in (sourceTransmissionSchedule.AlertDatatypes ?? new HashSet<string>()))
        {
            var datatypePropertyPath = $"{rootPropertyPath}[{datatypeIndex}]";
            alertDatatypesMetadata.Add(GetAlertDatatypeMetadata(datatypeName, datatypePropertyPath));
            datatypeIndex++;
        }

        // These values are read after the transmission section has been validated.
        var telemetryTransmissionSchedule = new TelemetryTransmissionSchedule(sourceTransmissionSchedule.AppMetadata, collectionDatatypesMetadata, analysisDatatypesMetadata, alertDatatypesMetadata)
        {
            Name                   = scheduleKv.Key,
            ScheduleTime           = sourceTransmissionSchedule.ScheduleTime.Value,
            SchemaId               = sourceTransmissionSchedule.SchemaId.Value,
            Priority               = sourceTransmissionSchedule.Priority.Value,
            TransmissionOption     = sourceTransmissionSchedule.TransmissionOption.Value
        };

        return telemetryTransmissionSchedule;
    }

    /// <summary>
    /// An unknown name becomes an ArgumentException carrying the property path, which Normalize
    /// reports as a validation error.
    /// </summary>
    private ICollectionDatatypeMetadata GetCollectionDatatypeMetadata(string collectionDatatypeName, string rootPropertyPath)
    {
        // Used for instrumentation datatypes and schedule collection lists. A null result from the
        // collection view becomes the ArgumentException.
        return _datatypeMetadataVault.Collection.GetMetadata(collectionDatatypeName) ??
               throw new ArgumentException($"The datatype name \"{collectionDatatypeName}\" is not mapping to a known \"{typeof(ICollectionDatatypeMetadata)}\" datatype metadata.", rootPropertyPath);
    }

    private IAnalysisDatatypeMetadata GetAnalysisDatatypeMetadata(string analysisDatatypeName, string rootPropertyPath)
    {
        // Same pattern for the analysis view, used for schedule analysis lists.
        return _datatypeMetadataVault.Analysis.GetMetadata(analysisDatatypeName) ??
               throw new ArgumentException($"The datatype name \"{analysisDatatypeName}\" is not mapping to a known \"{typeof(IAnalysisDatatypeMetadata)}\" datatype metadata.", rootPropertyPath);
    }

    private IAlertDatatypeMetadata GetAlertDatatypeMetadata(string alertDatatypeName, string rootPropertyPath)
    {
        // Same pattern for the alert view, used for schedule alert lists.
        return _datatypeMetadataVault.Alert.GetMetadata(alertDatatypeName) ??
               throw new ArgumentException($"The datatype name \"{alertDatatypeName}\" is not mapping to a known \"{typeof(IAlertDatatypeMetadata)}\" datatype metadata.", rootPropertyPath);
    }

    private IDatatypeMetadata GetDatatypeMetadata(string datatypeName, string rootPropertyPath)
    {
        // Looks the name up across the whole vault rather than a single view. The analytics
        // section uses this lookup.
        return _datatypeMetadataVault.GetMetadata(datatypeName) ??
               throw new ArgumentException($"The datatype name \"{datatypeName}\" is not mapping to a known \"{typeof(IDatatypeMetadata)}\" datatype metadata.", rootPropertyPath);
    }

    /// <summary>
    /// Resolves a name against the whole vault, then rejects metadata that is neither analysis nor
    /// alert. Both failures are ArgumentExceptions and so become validation errors.
    /// </summary>
    private IDatatypeMetadata GetAnalysisSectionSupportedDatatypeMetadata(string datatypeName, string rootPropertyPath)
    {
        var datatypeMetadata = GetDatatypeMetadata(datatypeName, rootPropertyPath);

        // Example: a name that resolves only to collection metadata passes the lookup above but
        // fails here.
        if (datatypeMetadata is not IAnalysisDatatypeMetadata && datatypeMetadata is not IAlertDatatypeMetadata)
        {
            throw new ArgumentException($"The datatype name \"{datatypeName}\" is not mapping to a known \"{typeof(IDatatypeMetadata)}\" datatype metadata of type \"{typeof(IAnalysisDatatypeMetadata)}\" or \"{typeof(IAlertDatatypeMetadata)}\".");
        }
        return datatypeMetadata;
    }

    private DatatypeFlavor GetTelemetryDatatypeFlavor(string datatype)
    {
        // There is no null or unknown-name handling here; whatever the vault returns for the name
        // is used as is.
        return _datatypeMetadataVault.GetDatatypeFlavor(datatype);
    }

    /// <summary>
    /// Derives the UpToNow span from an action's lookback start and the workflow timestamp.
    /// LookbackRelative wins over LookbackFrom when both are defined. The start is timestamp plus
    /// the relative value, e.g. 10:00 with a relative of -02:00 gives 08:00. A defined LookbackFrom
    /// whose value resolves to null falls back to the timestamp itself.
    /// </summary>
    private TimeSpan ComputeUpToNow(Models.TelemetryLookbackInheritableCommon lookbackProperties, DateTimeOffset timestamp, string rootPropertyPath)
    {
        // One message serves every failure, so the thrown exception does not say which step
        // failed.
        string errorMessage = "Could not compute UpToNow based on the given Lookback properties.";
        try
        {
            DateTimeOffset? lookbackFrom = null;
            // Relative is checked first, so an action that inherited both workflow lookbacks
            // computes from the relative one.
            if(lookbackProperties.LookbackRelative.IsDefined())
            {
                var lookbackRelative = lookbackProperties.LookbackRelative?.AsValueOrDefault();
                // A defined relative whose value resolves to null counts as zero, which makes the
                // timestamp itself the start.
                lookbackFrom = timestamp.Add(lookbackRelative ?? TimeSpan.Zero);
            }
            else if(lookbackProperties.LookbackFrom.IsDefined())
            {
                var lookbackFromParam = lookbackProperties.LookbackFrom?.AsValueOrDefault();
                lookbackFrom = lookbackFromParam ?? timestamp;
            }

            // Reached only when neither lookback is defined.
            if(lookbackFrom is null)
            {
                throw new ArgumentException(errorMessage, rootPropertyPath);
            }

            // The derived start and the timestamp go to the UpToNow extension, which produces the
            // span.
            return lookbackFrom.Value.UpToNow(timestamp);
        }
        catch(Exception ex)
        {
            // This catch also takes the ArgumentException thrown above. Each failure is logged
            // here and replaced by a new ArgumentException with the same message and path, without
            // the original as inner exception; Normalize then logs it again and wraps it.
            _logger.Error(ex, errorMessage);
            throw new ArgumentException(errorMessage, rootPropertyPath);
        }
    }

    #endregion
}
