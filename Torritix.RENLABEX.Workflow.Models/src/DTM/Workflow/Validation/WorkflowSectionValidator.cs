/*
 * Checks the sections of a telemetry workflow definition (the top-level telemetry object, its
 * instrumentation and analytics sections, each datatype's actions, and the transmission schedules)
 * and reports the first broken rule it finds. It does this by throwing an ArgumentException,
 * ArgumentNullException or ArgumentOutOfRangeException whose parameter name is a property path
 * built from the caller's rootPropertyPath. Each public Validate overload covers one node: the
 * section-level overloads first check workflow-level defaults through the private root-property
 * helpers, and several action-level overloads share one routine for lookback windows. The caller's
 * timestamp acts as "now" for every not-in-the-future check. The only state is the injected
 * datatype metadata vault, which only the transmission schedule check reads, and nothing in the
 * class enforces an order among the overloads.
 */
namespace Torritix.DTM.Workflow.Validation;

using System.Linq.Expressions;

using Torritix.DTM.Workflow.Helpers;
using Torritix.DTM.Workflow.Models;
using Torritix.DTM.Workflow.Polymorfic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Metadata;

using TelemetryDurationInheritableKind = Torritix.DTM.Workflow.Models.TelemetryDurationInheritableKind;

/// <summary>
/// Every check throws on the first failure instead of collecting errors, so a definition with
/// several problems reports only the one met first in code order.
/// </summary>
internal class WorkflowSectionValidator : IWorkflowSectionValidator
{
    /// <summary>
    /// Lookup for collection, analysis and alert datatype metadata; only the transmission schedule
    /// overload reads it, to confirm that each datatype name listed there is known.
    /// </summary>
    private readonly IDatatypeMetadataVault _datatypeMetadataVault;

    public WorkflowSectionValidator(IDatatypeMetadataVault datatypeMetadataVault)
    {
        _datatypeMetadataVault = datatypeMetadataVault;
    }

    /// <summary>
    /// Requires at least one of the two sections to define datatypes. For example, a telemetry with
    /// analytics datatypes and no instrumentation section passes, while one whose instrumentation
    /// and analytics both lack datatypes throws.
    /// </summary>
    public void Validate(Telemetry sourceTelemetry, string rootPropertyPath)
    {
        // The second argument is the exception's parameter name, so a null telemetry is reported
        // under the root property path rather than the C# parameter name.
        ArgumentNullException.ThrowIfNull(sourceTelemetry, rootPropertyPath);

        PropertyPath.Of(rootPropertyPath, sourceTelemetry, x => x.Instrumentation, nameof(sourceTelemetry));
        PropertyPath.Of(rootPropertyPath, sourceTelemetry, x => x.Analytics, nameof(sourceTelemetry));

        // The null-conditional accesses make a missing Instrumentation or Analytics section count
        // the same as one with no datatypes.
        if (!PropertyValidator.IsDefined(sourceTelemetry.Instrumentation?.Datatypes)
            && !PropertyValidator.IsDefined(sourceTelemetry.Analytics?.Datatypes))
        {
            // Both paths are built only to name the two candidate locations in the error message.
            var instrumentationDatatypesPropertyPath =
                PropertyPath.Of(rootPropertyPath, sourceTelemetry, x => x.Instrumentation.Datatypes, nameof(sourceTelemetry));
            var analyticsDatatypesPropertyPath =
                PropertyPath.Of(rootPropertyPath, sourceTelemetry, x => x.Analytics.Datatypes, nameof(sourceTelemetry));

            // The parameter name is the root path, not either of the two datatypes paths named in
            // the message.
            throw new ArgumentException(
                $"Workflow definition must contain at least one datatype in \"{instrumentationDatatypesPropertyPath}\" or \"{analyticsDatatypesPropertyPath}\" section",
                rootPropertyPath);
        }
    }

    /// <summary>
    /// Instrumentation section check: it first checks the workflow-level defaults and how datatype
    /// actions inherit them, then checks that no two datatype keys differ only in letter case.
    /// </summary>
    public void Validate(TelemetryInstrumentation sourceInstrumentation, DateTimeOffset timestamp, string rootPropertyPath)
    {
        ArgumentNullException.ThrowIfNull(sourceInstrumentation, rootPropertyPath);

        // This runs before the duplicate check, so an inheritance or range error on the workflow
        // defaults is reported even when the keys also clash.
        ValidateInstrumentationRootProperties(sourceInstrumentation, timestamp, rootPropertyPath);

        PropertyPath.Of(rootPropertyPath, sourceInstrumentation, x => x.Datatypes, nameof(sourceInstrumentation));

        // Keys are lowered with the invariant culture before grouping, so "Temp" and "temp" land
        // in one group of two. A null Datatypes is treated as empty and yields no group, and only
        // the first clashing group is reported.
        var duplicatedDatatypesGroup =
            (sourceInstrumentation.Datatypes ?? [])
            .GroupBy(x => x.Key.ToLowerInvariant())
            .FirstOrDefault(g => g.Count() > 1);

        if (duplicatedDatatypesGroup != null)
        {
            // The group key is the lowered form, so the reported name may differ in case from both
            // entries as written.
            var duplicatedDatatype = duplicatedDatatypesGroup.Key;

            // The key is appended straight to rootPropertyPath; for root "wf.Instrumentation" and
            // clash "temp" the path is wf.Instrumentation["temp"].
            var duplicatePropertyPath = rootPropertyPath + $"[\"{duplicatedDatatype}\"]";

            // The duplicate's path is the parameter name, while the message names the collection
            // only by its bare property name.
            throw new ArgumentException($"\"{nameof(TelemetryInstrumentation.Datatypes)}\" collection contains duplicates. Identified duplicate \"{duplicatePropertyPath}\".", duplicatePropertyPath);
        }
    }

    /// <summary>
    /// Requires at least one of Collect or Retrieve on a datatype's instrumentation actions; only
    /// sourceActions and rootPropertyPath take part in the check.
    /// </summary>
    public void Validate(
        TelemetryInstrumentation sourceInstrumentation,
        string datatypeName,
        TelemetryInstrumentationDatatypeActions sourceActions,
        string rootPropertyPath)
    {
        if (sourceActions.Collect == null && sourceActions.Retrieve == null)
        {
            // The property names come from the lambdas, so the message follows the properties if
            // they are renamed.
            var propertyNames = PropertyNames.Get<TelemetryInstrumentationDatatypeActions>(
                x => x.Collect,
                x => x.Retrieve);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }
    }

    /// <summary>
    /// Checks a collect action against the datatype's collection trigger. Before that it resolves a
    /// path for the section's WorkflowDuration from the first four dot-separated segments of
    /// rootPropertyPath: "a.b.c.d.e.f" becomes "a.b.c.d", and a path with four or fewer segments is
    /// kept whole.
    /// </summary>
    public void Validate(
        TelemetryInstrumentation sourceInstrumentation,
        ICollectionDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryInstrumentationDatatypeCollectAction sourceCollectAction,
        string rootPropertyPath)
    {
        // validate common workflow duration - part of the object under validation
        PropertyPath.Of(
            string.Join(".", rootPropertyPath.Split('.', StringSplitOptions.None).Take(4)),
            sourceInstrumentation,
            x => x.WorkflowDuration,
            nameof(sourceInstrumentation));

        // These three paths are computed up front and used only in the message of whichever check
        // fails.
        var durationPropertyPath =
            PropertyPath.Of(rootPropertyPath, sourceCollectAction, x => x.Duration, nameof(sourceCollectAction));
        var customCollectionIntervalPropertyPath =
            PropertyPath.Of(rootPropertyPath, sourceCollectAction, x => x.CustomCollectionInterval, nameof(sourceCollectAction));
        var onDemandSnapshotPropertyPath =
            PropertyPath.Of(rootPropertyPath, sourceCollectAction, x => x.OnDemandSnapshot, nameof(sourceCollectAction));

        // Only the Both and Demand triggers have rules; any other trigger value matches no case,
        // and the action passes without further checks.
        switch (datatypeMetadata.Trigger)
        {
            case CollectionTrigger.Both:
            case CollectionTrigger.Demand:

                // Together with the next test, this makes OnDemandSnapshot and Duration mutually
                // exclusive, with one of them required for these triggers.
                if (!PropertyValidator.IsDefined(sourceCollectAction.OnDemandSnapshot)
                    && !PropertyValidator.IsDefined(sourceCollectAction.Duration))
                {
                    var propertyNames = PropertyNames.Get<TelemetryInstrumentationDatatypeCollectAction>(
                        x => x.OnDemandSnapshot,
                        x => x.Duration);

                    throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
                }

                if (PropertyValidator.IsDefined(sourceCollectAction.OnDemandSnapshot)
                    && PropertyValidator.IsDefined(sourceCollectAction.Duration))
                {
                    var propertyNames = PropertyNames.Get<TelemetryInstrumentationDatatypeCollectAction>(
                        x => x.OnDemandSnapshot,
                        x => x.Duration);

                    throw new ArgumentException($"At most one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
                }

                // Only a set Duration has range rules; a snapshot-only action ends here.
                if (PropertyValidator.IsDefined(sourceCollectAction.Duration))
                {
                    // If the conversion yields null, the duration is treated as missing and
                    // reported at its own path rather than the root path.
                    var duration = sourceCollectAction.Duration.AsValueOrDefault(validatePropertyAssignment: true)
                        ?? throw new ArgumentNullException(durationPropertyPath, $"Missing required property: \"{durationPropertyPath}\".");
                    // The test is strictly below zero, so a zero duration passes even though the
                    // message asks for a positive value.
                    if (duration < TimeSpan.Zero)
                    {
                        throw new ArgumentOutOfRangeException(durationPropertyPath, $"Value of \"{durationPropertyPath}\" should be positive.");
                    }

                    // A custom interval is checked only when Duration is set, because the interval
                    // is bounded by it.
                    if (PropertyValidator.IsDefined(sourceCollectAction.CustomCollectionInterval))
                    {
                        // Holds the explicit duration value that the interval is compared with.
                        var customCollectionIntervalAsDateOnly = sourceCollectAction.Duration.AsValue(validatePropertyAssignment: true)!.Value;
                        var customCollectionInterval = sourceCollectAction.CustomCollectionInterval!.Value;
                        // Unlike the duration, zero is rejected here: the interval must be
                        // strictly greater than zero.
                        if (customCollectionInterval <= TimeSpan.Zero)
                        {
                            throw new ArgumentOutOfRangeException(customCollectionIntervalPropertyPath, $"Value of \"{customCollectionIntervalPropertyPath}\" should be positive.");
                        }

                        // Worked case: with a Duration of 1 hour, an interval of 15 minutes or 1
                        // hour passes, while 2 hours throws; equality is allowed.
                        if (customCollectionInterval > customCollectionIntervalAsDateOnly)
                        {
                            throw new ArgumentOutOfRangeException(customCollectionIntervalPropertyPath, $"Value of \"{customCollectionIntervalPropertyPath}\" should be less or equal to the value of \"{durationPropertyPath}\".");
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// An instrumentation retrieve action has no rules of its own beyond the shared lookback window
    /// checks; the metadata and flavor arguments do not affect the result.
    /// </summary>
    public void Validate(
        TelemetryInstrumentation sourceInstrumentation,
        ICollectionDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryInstrumentationDatatypeRetrieveAction sourceRetrieveAction,
        DateTimeOffset timestamp,
        string rootPropertyPath)
        => ValidateLookbackProperties(sourceRetrieveAction, timestamp, rootPropertyPath);

    /// <summary>
    /// Analytics counterpart of the instrumentation section check, with date rules added by the
    /// root-property helper.
    /// </summary>
    public void Validate(TelemetryAnalytics sourceAnalytics, DateTimeOffset timestamp, string rootPropertyPath)
    {
        ArgumentNullException.ThrowIfNull(sourceAnalytics, rootPropertyPath);
        ValidateAnalyticsRootProperties(sourceAnalytics, timestamp, rootPropertyPath);

        // Unlike the instrumentation overload, this path is computed and used in the duplicate
        // message, so the message names the full Datatypes location.
        var datatypesPropertyPath = PropertyPath.Of(rootPropertyPath, sourceAnalytics, (x) => x.Datatypes, nameof(sourceAnalytics));

        // Uses the same case-insensitive grouping as the instrumentation section: keys equal after
        // invariant lowering are duplicates, and only the first group found is reported.
        var duplicatedDatatypesGroup =
            (sourceAnalytics.Datatypes ?? [])
            .GroupBy(x => x.Key.ToLowerInvariant())
            .FirstOrDefault(g => g.Count() > 1);

        if (duplicatedDatatypesGroup != null)
        {
            var duplicatedDatatype = duplicatedDatatypesGroup.Key;

            var duplicatePropertyPath = rootPropertyPath + $"[\"{duplicatedDatatype}\"]";

            // The parameter name is the root path plus the lowered key, for example
            // wf.Analytics["temp"].
            throw new ArgumentException($"\"{datatypesPropertyPath}\" collection contains duplicates. Identified duplicate \"{duplicatePropertyPath}\".", duplicatePropertyPath);
        }
    }

    /// <summary>
    /// Requires at least one of Analyze, Compute, Monitor or Retrieve; an entry with all four null
    /// throws at the root path.
    /// </summary>
    public void Validate(TelemetryAnalytics sourceAnalytics, string datatypeName, TelemetryAnalyticsDatatypeActions sourceActions, string rootPropertyPath)
    {
        if (sourceActions.Analyze == null
            && sourceActions.Compute == null
            && sourceActions.Monitor == null
            && sourceActions.Retrieve == null)
        {
            var propertyNames = PropertyNames.Get<TelemetryAnalyticsDatatypeActions>(
                                       x => x.Analyze,
                                       x => x.Compute,
                                       x => x.Monitor,
                                       x => x.Retrieve);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }
    }

    /// <summary>
    /// An analyze action runs either on demand or for a duration, never both and never neither.
    /// On-demand Daily needs a Date no later than the timestamp's day, on-demand Span defers to the
    /// lookback checks, and the duration branch needs a resolvable, non-negative Duration.
    /// </summary>
    public void Validate(
        TelemetryAnalytics sourceAnalytics,
        IDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryAnalyticsDatatypeAnalyzeAction sourceAnalyzeAction,
        DateTimeOffset timestamp,
        string rootPropertyPath)
    {
        if (!PropertyValidator.IsDefined(sourceAnalyzeAction.OnDemandAnalysis)
            && !PropertyValidator.IsDefined(sourceAnalyzeAction.Duration))
        {
            var propertyNames = PropertyNames.Get<TelemetryAnalyticsDatatypeAnalyzeAction>(
                x => x.OnDemandAnalysis,
                x => x.Duration);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(sourceAnalyzeAction.OnDemandAnalysis)
            && PropertyValidator.IsDefined(sourceAnalyzeAction.Duration))
        {
            var propertyNames = PropertyNames.Get<TelemetryAnalyticsDatatypeAnalyzeAction>(
                x => x.OnDemandAnalysis,
                x => x.Duration);

            throw new ArgumentException($"At most one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        // On-demand values other than Daily and Span meet no further rule.
        if (PropertyValidator.IsDefined(sourceAnalyzeAction.OnDemandAnalysis))
        {
            if (sourceAnalyzeAction.OnDemandAnalysis == TelemetryAnalyticsAnalyzeOnDemandAnalysisType.Daily)
            {
                // Daily analysis needs a date to run on; without one it throws at the root path,
                // not the Date path.
                if (!PropertyValidator.IsDefined(sourceAnalyzeAction.Date))
                {
                    throw new ArgumentException(
                        $"When \"{nameof(sourceAnalyzeAction.OnDemandAnalysis)}\" property equals \"{TelemetryAnalyticsAnalyzeOnDemandAnalysisType.Daily}\" then \"{nameof(sourceAnalyzeAction.Date)}\" property must be set.",
                        rootPropertyPath);
                }

                // If AsValue yields null, the lifted comparison below is false and no range error
                // is raised.
                var analyzeActionDate = sourceAnalyzeAction.Date?.AsValue();
                // The reference is the timestamp's calendar day in its own offset, so a date on
                // that same day passes and only the following day or later throws.
                var date = DateOnly.FromDateTime(timestamp.Date);
                if (analyzeActionDate > date)
                {
                    var dateRelativeAsTimeSpanPropertyPath =
                            PropertyPath.Of(rootPropertyPath, sourceAnalyzeAction, x => x.Date, nameof(sourceAnalyzeAction));
                    
                    throw new ArgumentOutOfRangeException(
                        paramName: dateRelativeAsTimeSpanPropertyPath,
                        message: $"Value of \"{dateRelativeAsTimeSpanPropertyPath}\" should be a past {nameof(DateOnly)}.\"");
                }
            }

            if (sourceAnalyzeAction.OnDemandAnalysis == TelemetryAnalyticsAnalyzeOnDemandAnalysisType.Span)
            {
                // Span analysis is governed by the shared lookback rules, and the early return
                // skips the duration branch.
                ValidateLookbackProperties(sourceAnalyzeAction, timestamp, rootPropertyPath);

                return;
            }
        }
        else
        {
            // validate common workflow date - part of the object under validation
            PropertyPath.Of(
                string.Join(".", rootPropertyPath.Split(".", StringSplitOptions.None).Take(4)),
                sourceAnalytics,
                x => x.WorkflowDate,
                nameof(sourceAnalytics));

            // Duration branch: the action has no on-demand mode, so a duration is required.
            var durationPropertyPath =
                PropertyPath.Of(rootPropertyPath, sourceAnalyzeAction, x => x.Duration, nameof(sourceAnalyzeAction));

            // A null Duration, or a conversion that yields null, is reported as a missing property
            // at the Duration path.
            var duration = sourceAnalyzeAction.Duration?.AsValueOrDefault(validatePropertyAssignment: true)
                ?? throw new ArgumentNullException(durationPropertyPath, $"Missing required property: \"{durationPropertyPath}\".");
            // As for collect actions, zero passes and only a strictly negative duration is
            // rejected.
            if (duration < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(durationPropertyPath, $"Value of \"{durationPropertyPath}\" should be positive.");
            }
        }
    }

    /// <summary>
    /// Has the same shape as the analyze overload, with on-demand computation in place of on-demand
    /// analysis, plus an alert-type gate up front.
    /// </summary>
    public void Validate(
        TelemetryAnalytics sourceAnalytics,
        IDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryAnalyticsDatatypeComputeAction sourceComputeAction,
        DateTimeOffset timestamp,
        string rootPropertyPath)
    {
        // For alert datatypes, the metadata must be alert metadata whose AlertType is Computed;
        // non-alert flavors skip this gate. An alert flavor whose metadata is not alert metadata
        // also fails here.
        if (datatypeFlavor == DatatypeFlavor.Alert &&
            (datatypeMetadata is not IAlertDatatypeMetadata { AlertType: AlertType.Computed }))
        {
            throw new ArgumentException("Compute action can work only on Computed alert type datatypes.", rootPropertyPath);
        }

        // This test and the next require exactly one of OnDemandComputation or Duration.
        if (!PropertyValidator.IsDefined(sourceComputeAction.OnDemandComputation)
            && !PropertyValidator.IsDefined(sourceComputeAction.Duration))
        {
            var propertyNames = PropertyNames.Get<TelemetryAnalyticsDatatypeComputeAction>(
                x => x.OnDemandComputation,
                x => x.Duration);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(sourceComputeAction.OnDemandComputation)
            && PropertyValidator.IsDefined(sourceComputeAction.Duration))
        {
            var propertyNames = PropertyNames.Get<TelemetryAnalyticsDatatypeComputeAction>(
                x => x.OnDemandComputation,
                x => x.Duration);

            throw new ArgumentException($"At most one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(sourceComputeAction.OnDemandComputation))
        {
            if (sourceComputeAction.OnDemandComputation == TelemetryAnalyticsComputeOnDemandComputationType.Daily)
            {
                // Daily computation needs a Date; the failure is reported at the root path.
                if (!PropertyValidator.IsDefined(sourceComputeAction.Date))
                {
                    throw new ArgumentException(
                        $"When \"{nameof(sourceComputeAction.OnDemandComputation)}\" property equals \"{TelemetryAnalyticsComputeOnDemandComputationType.Daily}\" then \"{nameof(sourceComputeAction.Date)}\" property must be set.",
                        rootPropertyPath);
                }

                var computeActionDate = sourceComputeAction.Date?.AsValue();
                var date = DateOnly.FromDateTime(timestamp.Date);
                // Same rule as for analysis: the date may be the timestamp's day or earlier, and a
                // null AsValue result skips the check.
                if (computeActionDate > date)
                {
                    var dateRelativeAsTimeSpanPropertyPath =
                            PropertyPath.Of(rootPropertyPath, sourceComputeAction, x => x.Date, nameof(sourceComputeAction));

                    throw new ArgumentOutOfRangeException(
                        paramName: dateRelativeAsTimeSpanPropertyPath,
                        message: $"Value of \"{dateRelativeAsTimeSpanPropertyPath}\" should be a past {nameof(DateOnly)}.\"");
                }
            }

            if (sourceComputeAction.OnDemandComputation == TelemetryAnalyticsComputeOnDemandComputationType.Span)
            {
                // Span computation is bounded by the shared lookback rules and returns before any
                // duration handling.
                ValidateLookbackProperties(sourceComputeAction, timestamp, rootPropertyPath);

                return;
            }
        }
        else
        {
            // validate common workflow date - part of the object under validation
            PropertyPath.Of(
                string.Join(".", rootPropertyPath.Split(".", StringSplitOptions.None).Take(4)),
                sourceAnalytics,
                x => x.WorkflowDate,
                nameof(sourceAnalytics));

            var durationPropertyPath =
                PropertyPath.Of(rootPropertyPath, sourceComputeAction, x => x.Duration, nameof(sourceComputeAction));

            // Without on-demand mode a duration is required; a null or unresolvable value throws
            // ArgumentNullException at the Duration path.
            var duration = sourceComputeAction.Duration?.AsValueOrDefault(validatePropertyAssignment: true)
                ?? throw new ArgumentNullException(durationPropertyPath, $"Missing required property: \"{durationPropertyPath}\".");
            if (duration < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(durationPropertyPath, $"Value of \"{durationPropertyPath}\" should be positive.");
            }
        }
    }

    /// <summary>
    /// A monitor action always requires a non-negative Duration, and for alert datatypes only
    /// RealTime alerts may be monitored.
    /// </summary>
    public void Validate(
        TelemetryAnalytics sourceAnalytics,
        IDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryAnalyticsDatatypeMonitorAction sourceMonitorAction,
        string rootPropertyPath)
    {
        // Mirrors the compute gate but requires AlertType RealTime; non-alert flavors pass
        // through.
        if (datatypeFlavor == DatatypeFlavor.Alert
            && datatypeMetadata is not IAlertDatatypeMetadata { AlertType: AlertType.RealTime })
        {
            throw new ArgumentException("Monitor action can work only on RealTime alert type datatypes.", rootPropertyPath);
        }

        // validate common workflow duration - part of the object under validation
        PropertyPath.Of(
            string.Join(".", rootPropertyPath.Split(".", StringSplitOptions.None).Take(4)),
            sourceAnalytics,
            x => x.WorkflowDuration,
            nameof(sourceAnalytics));

        var durationPropertyPath = PropertyPath.Of(
            rootPropertyPath,
            sourceMonitorAction,
            x => x.Duration,
            nameof(sourceMonitorAction));

        // An undefined Duration and one that converts to null both become null here, and both are
        // reported as missing below.
        var duration = PropertyValidator.IsDefined(sourceMonitorAction.Duration)
            ? sourceMonitorAction.Duration?.AsValueOrDefault(validatePropertyAssignment: true)
            : null;
        
        if (duration == null)
        {
            throw new ArgumentNullException(durationPropertyPath, $"Missing required property: \"{durationPropertyPath}\".");
        }
        
        // Only a strictly negative duration is rejected; zero passes.
        if (duration < TimeSpan.Zero)
        {
            throw new ArgumentOutOfRangeException(
                paramName: durationPropertyPath,
                message: $"Value of \"{durationPropertyPath}\" should be positive.");
        }
    }

    /// <summary>
    /// Retrieve for analytics: RealTime alert datatypes are limited to non-daily retrieval options,
    /// and then every retrieve action goes through the lookback window checks.
    /// </summary>
    public void Validate(
        TelemetryAnalytics sourceAnalytics,
        IDatatypeMetadata datatypeMetadata,
        DatatypeFlavor datatypeFlavor,
        TelemetryAnalyticsDatatypeRetrieveAction sourceRetrieveAction,
        DateTimeOffset timestamp,
        string rootPropertyPath)
    {
        // This gate looks only at the metadata, not at the flavor argument, so any RealTime alert
        // metadata triggers it.
        if (datatypeMetadata is IAlertDatatypeMetadata { AlertType: AlertType.RealTime })
        {
            var retrievalOptionPath = PropertyPath.Of(
                rootPropertyPath,
                sourceRetrieveAction,
                x => x.RetrievalOption,
                nameof(sourceRetrieveAction));

            // A missing RetrievalOption falls back to the default value of its type, which is then
            // checked like an explicit option.
            var retrievalOption = sourceRetrieveAction.RetrievalOption ?? default;
            // Workflow means the action inherits the section-level option; an unset
            // WorkflowRetrievalOption resolves to All, which is accepted.
            if (sourceRetrieveAction.RetrievalOption == TelemetryAnalyticsRetrievalOptionInheritableKind.Workflow)
            {
                var retrievalOptionValue = sourceAnalytics.WorkflowRetrievalOption ?? TelemetryAnalyticsRetrievalOption.All;
                // Maps each concrete section option to the matching inheritable kind so that the
                // test below compares a single type. A section value outside the six listed throws
                // at the RetrievalOption path.
                retrievalOption = retrievalOptionValue switch
                {
                    TelemetryAnalyticsRetrievalOption.All => TelemetryAnalyticsRetrievalOptionInheritableKind.All,
                    TelemetryAnalyticsRetrievalOption.LastSample => TelemetryAnalyticsRetrievalOptionInheritableKind.LastSample,
                    TelemetryAnalyticsRetrievalOption.LastSamplePerDay => TelemetryAnalyticsRetrievalOptionInheritableKind.LastSamplePerDay,
                    TelemetryAnalyticsRetrievalOption.AllDaily => TelemetryAnalyticsRetrievalOptionInheritableKind.AllDaily,
                    TelemetryAnalyticsRetrievalOption.LastDailySample => TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySample,
                    TelemetryAnalyticsRetrievalOption.LastDailySamplePerDay => TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySamplePerDay,
                    _ => throw new ArgumentException("Unssuported value of \"RetrievalOption\".", retrievalOptionPath)
                };
            }

            // Worked case: RetrievalOption Workflow with WorkflowRetrievalOption LastDailySample
            // maps to LastDailySample and throws; with LastSample it passes.
            if (retrievalOption == TelemetryAnalyticsRetrievalOptionInheritableKind.AllDaily
                || retrievalOption == TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySample
                || retrievalOption == TelemetryAnalyticsRetrievalOptionInheritableKind.LastDailySamplePerDay)
            {
                throw new ArgumentException(
                    $"When datatype is Alert datatype and the type of Alert is {AlertType.RealTime} the given value of \"{nameof(sourceRetrieveAction.RetrievalOption)}\" is invalid (supported: {TelemetryAnalyticsRetrievalOptionInheritableKind.All}, {TelemetryAnalyticsRetrievalOptionInheritableKind.LastSample}, {TelemetryAnalyticsRetrievalOptionInheritableKind.LastSamplePerDay}).",
                    retrievalOptionPath);
            }
        }

        // Runs for every retrieve action, alert or not, and after the option checks, so an option
        // error is reported first.
        ValidateLookbackProperties(sourceRetrieveAction, timestamp, rootPropertyPath);
    }

    /// <summary>
    /// Shared by the instrumentation and analytics retrieve actions and by Span-mode analyze and
    /// compute actions. Exactly one of LookbackRelative and LookbackFrom must be set: a relative
    /// lookback must be strictly negative, and an absolute start must not be after the timestamp.
    /// An optional LookbackSpan must be strictly positive.
    /// </summary>
    private void ValidateLookbackProperties(
        TelemetryLookbackInheritableCommon loopbackCommon,
        DateTimeOffset timestamp,
        string rootPropertyPath)
    {
        // Neither set throws "At least one" and both set throws "At most one", so the later blocks
        // always see exactly one of the two.
        if (!PropertyValidator.IsDefined(loopbackCommon.LookbackRelative)
            && !PropertyValidator.IsDefined(loopbackCommon.LookbackFrom))
        {
            var propertyNames = PropertyNames.Get<TelemetryLookbackInheritableCommon>(
                x => x.LookbackRelative,
                x => x.LookbackFrom);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(loopbackCommon.LookbackRelative)
            && PropertyValidator.IsDefined(loopbackCommon.LookbackFrom))
        {
            var propertyNames = PropertyNames.Get<TelemetryLookbackInheritableCommon>(
                x => x.LookbackRelative,
                x => x.LookbackFrom);

            throw new ArgumentException($"At most one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(loopbackCommon.LookbackRelative))
        {
            // Worked case: a relative lookback of minus one day passes, while zero or plus one
            // hour throws at the LookbackRelative path.
            var lookbackRelativeAsTimeSpan = loopbackCommon.LookbackRelative.AsValue()!.Value;
            if (lookbackRelativeAsTimeSpan >= TimeSpan.Zero)
            {
                var lookbackRelativeAsTimeSpanPropertyPath =
                    PropertyPath.Of(
                        rootPropertyPath,
                        loopbackCommon,
                        x => x.LookbackRelative,
                        nameof(loopbackCommon));

                throw new ArgumentOutOfRangeException(
                    paramName: lookbackRelativeAsTimeSpanPropertyPath,
                    message: $"Value of \"{lookbackRelativeAsTimeSpanPropertyPath}\" should be negative.");
            }
        }

        if (PropertyValidator.IsDefined(loopbackCommon.LookbackFrom))
        {
            // A start equal to the timestamp passes, and any later instant throws. A null AsValue
            // result makes the lifted comparison false, so nothing is raised.
            if (loopbackCommon.LookbackFrom?.AsValue() > timestamp)
            {
                var lookbackFromPropertyPath =
                    PropertyPath.Of(
                        rootPropertyPath,
                        loopbackCommon,
                        x => x.LookbackFrom,
                        nameof(loopbackCommon));

                throw new ArgumentOutOfRangeException(
                    paramName: lookbackFromPropertyPath,
                    message: $"Value of \"{lookbackFromPropertyPath}\" should be a past {nameof(DateTimeOffset)}.");
            }
        }

        // LookbackSpan is optional and independent of which anchor was chosen. When set, zero and
        // negative spans are rejected, and a null AsValue result passes.
        if (PropertyValidator.IsDefined(loopbackCommon.LookbackSpan))
        {
            var lookbackSpanAsTimeSpan = loopbackCommon.LookbackSpan?.AsValue();
            if (lookbackSpanAsTimeSpan <= TimeSpan.Zero)
            {
                var lookbackSpanAsTimeSpanPropertyPath =
                    PropertyPath.Of(
                        rootPropertyPath,
                        loopbackCommon,
                        x => x.LookbackSpan,
                        nameof(loopbackCommon));

                throw new ArgumentOutOfRangeException(
                    paramName: lookbackSpanAsTimeSpanPropertyPath,
                    message: $"Value of \"{lookbackSpanAsTimeSpanPropertyPath}\" should be positive.");
            }
        }
    }

    /// <summary>
    /// Requires a non-null schedule collection that IsDefined accepts, then checks each schedule in
    /// enumeration order and stops at the first one that fails.
    /// </summary>
    public void Validate(
        Telemetry sourceTelemetry,
        TelemetryTransmission sourceTransmission,
        DateTimeOffset timestamp,
        string rootPropertyPath)
    {
        var schedulesPropertyPath = PropertyPath.Of(rootPropertyPath, sourceTransmission, x => x.Schedules, nameof(sourceTransmission));

        // A null Schedules is reported as an ArgumentNullException at the Schedules path; the next
        // test handles a collection that exists but is not defined.
        ArgumentNullException.ThrowIfNull(sourceTransmission.Schedules, schedulesPropertyPath);

        if (!PropertyValidator.IsDefined(sourceTransmission.Schedules))
        {
            throw new ArgumentException($"{schedulesPropertyPath} should contain at least one sourceTransmissionSchedule.", PropertyPath.Of(rootPropertyPath, sourceTransmission, x => x.Schedules, nameof(sourceTransmission)));
        }

        foreach (var item in sourceTransmission.Schedules)
        {
            // Builds the per-entry path from the key: root "wf.Transmission" and key "daily" give
            // wf.Transmission.Schedules["daily"].
            var transmissionSchedulesPropertyPath = $"{rootPropertyPath}.{nameof(sourceTransmission.Schedules)}[\"{item.Key}\"]";

            // Passes the whole telemetry along so that the schedule can check its datatypes are
            // declared in instrumentation or analytics.
            Validate(sourceTelemetry, item.Value, transmissionSchedulesPropertyPath);
        }
    }

    /// <summary>
    /// A schedule needs ScheduleTime, SchemaId, Priority and TransmissionOption, plus at least one
    /// datatype list. Each listed name must be known to the vault catalog that matches its list and
    /// must be a key in the instrumentation or analytics datatypes.
    /// </summary>
    public void Validate(Telemetry sourceTelemetry, TelemetryTransmissionSchedule sourceTransmissionSchedule, string rootPropertyPath)
    {
        ArgumentNullException.ThrowIfNull(sourceTransmissionSchedule, rootPropertyPath);

        // Each of these four throws an ArgumentNullException named after that property's path, and
        // they are checked in this order.
        ArgumentNullException.ThrowIfNull(sourceTransmissionSchedule.ScheduleTime, PropertyPath.Of(rootPropertyPath, sourceTransmissionSchedule, x => x.ScheduleTime, nameof(sourceTransmissionSchedule)));
        ArgumentNullException.ThrowIfNull(sourceTransmissionSchedule.SchemaId, PropertyPath.Of(rootPropertyPath, sourceTransmissionSchedule, x => x.SchemaId, nameof(sourceTransmissionSchedule)));
        ArgumentNullException.ThrowIfNull(sourceTransmissionSchedule.Priority, PropertyPath.Of(rootPropertyPath, sourceTransmissionSchedule, x => x.Priority, nameof(sourceTransmissionSchedule)));
        ArgumentNullException.ThrowIfNull(sourceTransmissionSchedule.TransmissionOption, PropertyPath.Of(rootPropertyPath, sourceTransmissionSchedule, x => x.TransmissionOption, nameof(sourceTransmissionSchedule)));

        if (!PropertyValidator.IsDefined(sourceTransmissionSchedule.CollectionDatatypes)
            && !PropertyValidator.IsDefined(sourceTransmissionSchedule.AnalysisDatatypes)
            && !PropertyValidator.IsDefined(sourceTransmissionSchedule.AlertDatatypes))
        {
            var propertyNames = PropertyNames.Get<TelemetryTransmissionSchedule>(
                                       x => x.CollectionDatatypes,
                                       x => x.AnalysisDatatypes,
                                       x => x.AlertDatatypes);

            throw new ArgumentException($"At least one of {string.Join(", ", propertyNames)} property must be set.", rootPropertyPath);
        }

        if (PropertyValidator.IsDefined(sourceTransmissionSchedule.CollectionDatatypes))
        {
            var collectionPropertyPath = rootPropertyPath + $".{nameof(sourceTransmissionSchedule.CollectionDatatypes)}";
            // The index only builds the error path; for example, the third entry is reported at
            // root.CollectionDatatypes[2].
            var index = 0;
            foreach (var datatypeName in sourceTransmissionSchedule.CollectionDatatypes)
            {
                var collectionPropertyPathCurrent = $"{collectionPropertyPath}[{index}]";

                // Collection names are looked up only in the vault's collection catalog, so a name
                // known only as analysis or alert metadata fails here.
                var found = _datatypeMetadataVault.Collection.GetMetadata(datatypeName) != null;
                if (!found)
                {
                    throw new ArgumentException($"The datatype name \"{datatypeName}\" is not mapping to a known \"{typeof(ICollectionDatatypeMetadata)}\" datatype metadata.", collectionPropertyPathCurrent);
                }

                // Known metadata is not enough: the name must also be a key in one of the
                // telemetry's two datatype dictionaries, matched by ContainsKey.
                var existsInWorkflow = ExistsInTelemetryInstrumentationOrAnalytics(datatypeName, sourceTelemetry);
                if (!existsInWorkflow)
                {
                    throw new ArgumentException($"The {datatypeName} datatype is not present in Telemetry Instrumentation or Telemetry Analytics.", collectionPropertyPathCurrent);
                }

                index++;
            }
        }

        // Runs the same two checks as for collection datatypes, against the analysis catalog; this
        // message gives the path but not the datatype name.
        if (PropertyValidator.IsDefined(sourceTransmissionSchedule.AnalysisDatatypes))
        {
            var analysisPropertyPath = rootPropertyPath + $".{nameof(sourceTransmissionSchedule.AnalysisDatatypes)}";
            var index = 0;
            foreach (var datatypeName in sourceTransmissionSchedule.AnalysisDatatypes)
            {
                var analysisPropertyPathCurrent = $"{analysisPropertyPath}[{index}]";

                var found = _datatypeMetadataVault.Analysis.GetMetadata(datatypeName) != null;
                if (!found)
                {
                    throw new ArgumentException($"The datatype name is not mapping to a known \"{typeof(IAnalysisDatatypeMetadata)}\" datatype metadata.", analysisPropertyPathCurrent);
                }

                var existsInWorkflow = ExistsInTelemetryInstrumentationOrAnalytics(datatypeName, sourceTelemetry);
                if (!existsInWorkflow)
                {
                    throw new ArgumentException($"The {datatypeName} datatype is not present in Telemetry Instrumentation or Telemetry Analytics.", analysisPropertyPathCurrent);
                }

                index++;
            }
        }

        // Runs the same two checks again, against the alert catalog.
        if (PropertyValidator.IsDefined(sourceTransmissionSchedule.AlertDatatypes))
        {
            var alertPropertyPath = rootPropertyPath + $".{nameof(sourceTransmissionSchedule.AlertDatatypes)}";
            var index = 0;
            foreach (var datatypeName in sourceTransmissionSchedule.AlertDatatypes)
            {
                var alertPropertyPathCurrent = $"{alertPropertyPath}[{index}]";

                var found = _datatypeMetadataVault.Alert.GetMetadata(datatypeName) != null;
                if (!found)
                {
                    throw new ArgumentException($"The datatype name is not mapping to a known \"{typeof(IAlertDatatypeMetadata)}\" datatype metadata.", alertPropertyPathCurrent);
                }

                var existsInWorkflow = ExistsInTelemetryInstrumentationOrAnalytics(datatypeName, sourceTelemetry);
                if (!existsInWorkflow)
                {
                    throw new ArgumentException($"The {datatypeName} datatype is not present in Telemetry Instrumentation or Telemetry Analytics.", alertPropertyPathCurrent);
                }

                index++;
            }
        }
    }

    /// <summary>
    /// Each workflow-level default may be omitted only if no datatype action marks the matching
    /// property as inheriting from the workflow. The shared range checks then run on whichever
    /// defaults are set.
    /// </summary>
    private void ValidateInstrumentationRootProperties(TelemetryInstrumentation sourceTelemetryInstrumentation, DateTimeOffset timestamp, string rootPropertyPath)
    {
        // Only the Collect action's Duration is inspected for inheritance here.
        if (!sourceTelemetryInstrumentation.WorkflowDuration.HasValue)
        {
            // No workflow duration - but some of the datatype actions have duration inheriting from workflow duration

            if ((sourceTelemetryInstrumentation.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Collect?.Duration?.AsEnumOrNull() == TelemetryDurationInheritableKind.Workflow)))
            {
                // Removing "Workflow" from the property name gives the action-level name, so the
                // message reads "...with Duration property which inherits from
                // WorkflowDuration...".
                var durationMessage = $"There is a defined datatype action with {nameof(sourceTelemetryInstrumentation.WorkflowDuration).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryInstrumentation.WorkflowDuration)} propery.";
                var durationPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryInstrumentation, x => x.WorkflowDuration, nameof(sourceTelemetryInstrumentation));

                throw new ArgumentException(durationMessage, durationPropertyPath);
            }
        }

        // Only the Retrieve action's lookback properties are inspected for inheritance in the
        // instrumentation section.
        if (sourceTelemetryInstrumentation.WorkflowLookbackRelative == null)
        {
            // "WorkflowLookbackRelative" property is not defined

            if ((sourceTelemetryInstrumentation.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Retrieve?.LookbackRelative?.AsEnumOrNull() == TelemetryLookbackRelativeInheritableKind.Workflow)))
            {
                var lookbackRelativeMessage = $"There is a defined datatype action with {nameof(sourceTelemetryInstrumentation.WorkflowLookbackRelative).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryInstrumentation.WorkflowLookbackRelative)} propery.";
                var lookbackRelativePropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryInstrumentation, x => x.WorkflowLookbackRelative, nameof(sourceTelemetryInstrumentation));

                throw new ArgumentException(lookbackRelativeMessage, lookbackRelativePropertyPath);
            }
        }

        if (!sourceTelemetryInstrumentation.WorkflowLookbackFrom.HasValue)
        {
            // "WorkflowLookbackFrom" property is not defined

            if ((sourceTelemetryInstrumentation.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Retrieve?.LookbackFrom?.AsEnumOrNull() == TelemetryLookbackFromInheritableKind.Workflow)))
            {
                var lookbackFromMessage = $"There is a defined datatype action with {nameof(sourceTelemetryInstrumentation.WorkflowLookbackFrom).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryInstrumentation.WorkflowLookbackFrom)} propery.";
                var lookbackFromPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryInstrumentation, x => x.WorkflowLookbackFrom, nameof(sourceTelemetryInstrumentation));

                throw new ArgumentException(lookbackFromMessage, lookbackFromPropertyPath);
            }
        }

        if (sourceTelemetryInstrumentation.WorkflowLookbackSpan == null)
        {
            // "WorkflowLookbackSpan" property is not defined

            if ((sourceTelemetryInstrumentation.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Retrieve?.LookbackSpan?.AsEnumOrNull() == TelemetryLookbackSpanInheritableKind.Workflow)))
            {
                var lookbackSpanMessage = $"There is a defined datatype action with {nameof(sourceTelemetryInstrumentation.WorkflowLookbackSpan).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryInstrumentation.WorkflowLookbackSpan)} property.";
                var lookbackSpanPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryInstrumentation, x => x.WorkflowLookbackSpan, nameof(sourceTelemetryInstrumentation));

                throw new ArgumentException(lookbackSpanMessage, lookbackSpanPropertyPath);
            }
        }

        // Runs last, so a missing default that an action inherits is reported before any range
        // error on the defaults that are set.
        ValidateTelemetryInstrumentationAndAnalyticsCommon(sourceTelemetryInstrumentation, timestamp, rootPropertyPath);
    }

    /// <summary>
    /// Analytics counterpart of the instrumentation root check, adding WorkflowDate. WorkflowDate
    /// may be omitted only if no Analyze or Compute date inherits it, and when set it must not be
    /// after the timestamp's day.
    /// </summary>
    private void ValidateAnalyticsRootProperties(TelemetryAnalytics sourceTelemetryAnalytics, DateTimeOffset timestamp, string rootPropertyPath)
    {
        if (!sourceTelemetryAnalytics.WorkflowDate.HasValue)
        {
            // No workflow date - but some of the datatype actions have date inheriting from workflow date

            if ((sourceTelemetryAnalytics.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Analyze?.Date?.AsEnumOrNull() == TelemetryDateInheritableKind.Workflow
                                                                                 || dt.Compute?.Date?.AsEnumOrNull() == TelemetryDateInheritableKind.Workflow)))
            {
                var dateMessage = $"There is a defined datatype action with {nameof(sourceTelemetryAnalytics.WorkflowDate).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryAnalytics.WorkflowDate)} propery..";
                var datePropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowDate, nameof(sourceTelemetryAnalytics));

                throw new ArgumentException(dateMessage, datePropertyPath);
            }
        }

        if (sourceTelemetryAnalytics.WorkflowDate.HasValue)
        {
            // The same day passes and any later day throws; the reference day comes from the
            // timestamp in its own offset.
            if (sourceTelemetryAnalytics.WorkflowDate > DateOnly.FromDateTime(timestamp.Date))
            {
                var workflowCommonDatePropertyPath =
                        PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowDate, nameof(sourceTelemetryAnalytics));
                
                throw new ArgumentOutOfRangeException(
                    paramName: workflowCommonDatePropertyPath,
                    message: $"Value of \"{workflowCommonDatePropertyPath}\" should be a past {nameof(DateOnly)}.\"");
            }
        }

        // Duration inheritance is checked across Analyze, Compute and Monitor; Retrieve is not
        // consulted.
        if (!sourceTelemetryAnalytics.WorkflowDuration.HasValue)
        {
            // "WorkflowDuration" property is not defined

            if ((sourceTelemetryAnalytics.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Analyze?.Duration?.AsEnumOrNull() == TelemetryDurationInheritableKind.Workflow
                                                                                 || dt.Compute?.Duration?.AsEnumOrNull() == TelemetryDurationInheritableKind.Workflow
                                                                                 || dt.Monitor?.Duration?.AsEnumOrNull() == TelemetryDurationInheritableKind.Workflow)))
            {
                var durationMessage = $"There is a defined datatype action with {nameof(sourceTelemetryAnalytics.WorkflowDuration).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryAnalytics.WorkflowDuration)} propery..";
                var durationPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowDuration, nameof(sourceTelemetryAnalytics));

                throw new ArgumentException(durationMessage, durationPropertyPath);
            }
        }

        // Lookback inheritance is checked across Analyze, Compute and Retrieve; Monitor is not
        // consulted.
        if (sourceTelemetryAnalytics.WorkflowLookbackRelative == null)
        {
            // "WorkflowLookbackRelative" property is not defined

            if ((sourceTelemetryAnalytics.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Analyze?.LookbackRelative?.AsEnumOrNull() == TelemetryLookbackRelativeInheritableKind.Workflow
                                                                                 || dt.Compute?.LookbackRelative?.AsEnumOrNull() == TelemetryLookbackRelativeInheritableKind.Workflow
                                                                                    || dt.Retrieve?.LookbackRelative?.AsEnumOrNull() == TelemetryLookbackRelativeInheritableKind.Workflow)))
            {
                var lookbackRelativeMessage = $"There is a defined datatype action with {nameof(sourceTelemetryAnalytics.WorkflowLookbackRelative).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryAnalytics.WorkflowLookbackRelative)} propery.";
                var lookbackRelativePropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowLookbackRelative, nameof(sourceTelemetryAnalytics));

                throw new ArgumentException(lookbackRelativeMessage, lookbackRelativePropertyPath);
            }
        }

        if (!sourceTelemetryAnalytics.WorkflowLookbackFrom.HasValue)
        {
            // "WorkflowLookbackFrom" property is not defined

            if ((sourceTelemetryAnalytics.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Analyze?.LookbackFrom?.AsEnumOrNull() == TelemetryLookbackFromInheritableKind.Workflow
                                                                                    || dt.Compute?.LookbackFrom?.AsEnumOrNull() == TelemetryLookbackFromInheritableKind.Workflow
                                                                                    || dt.Retrieve?.LookbackFrom?.AsEnumOrNull() == TelemetryLookbackFromInheritableKind.Workflow)))
            {
                var lookbackFromMessage = $"There is a defined datatype action with {nameof(sourceTelemetryAnalytics.WorkflowLookbackFrom).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryAnalytics.WorkflowLookbackFrom)} propery.";
                var lookbackFromPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowLookbackFrom, nameof(sourceTelemetryAnalytics));

                throw new ArgumentException(lookbackFromMessage, lookbackFromPropertyPath);
            }
        }

        if (sourceTelemetryAnalytics.WorkflowLookbackSpan == null)
        {
            // "WorkflowLookbackSpan" property is not defined

            if ((sourceTelemetryAnalytics.Datatypes ?? []).Values.Any(dt =>
                                                                                (dt.Analyze?.LookbackSpan?.AsEnumOrNull() == TelemetryLookbackSpanInheritableKind.Workflow
                                                                                    || dt.Compute?.LookbackSpan?.AsEnumOrNull() == TelemetryLookbackSpanInheritableKind.Workflow
                                                                                    || dt.Retrieve?.LookbackSpan?.AsEnumOrNull() == TelemetryLookbackSpanInheritableKind.Workflow)))
            {
                var lookbackSpanMessage = $"There is a defined datatype action with {nameof(sourceTelemetryAnalytics.WorkflowLookbackSpan).Replace("Workflow", string.Empty)} property which inherits from {nameof(sourceTelemetryAnalytics.WorkflowLookbackSpan)} propery.";
                var lookbackSpanPropertyPath =
                    PropertyPath.Of(rootPropertyPath, sourceTelemetryAnalytics, x => x.WorkflowLookbackSpan, nameof(sourceTelemetryAnalytics));

                throw new ArgumentException(lookbackSpanMessage, lookbackSpanPropertyPath);
            }
        }

        // Range checks on the defaults run only after every inheritance check has passed.
        ValidateTelemetryInstrumentationAndAnalyticsCommon(sourceTelemetryAnalytics, timestamp, rootPropertyPath);
    }

    /// <summary>
    /// Range rules for the defaults shared by both sections. Each default is checked only when
    /// present, because a null value makes each lifted comparison false.
    /// </summary>
    private void ValidateTelemetryInstrumentationAndAnalyticsCommon(TelemetryInstrumentationAndAnalyticsCommon telemetryInstrumentationAndAnalyticsCommon, DateTimeOffset timestamp, string rootPropertyPath)
    {
        // ensure common workflow duration is positive

        if (telemetryInstrumentationAndAnalyticsCommon.WorkflowDuration.HasValue
            && telemetryInstrumentationAndAnalyticsCommon.WorkflowDuration < TimeSpan.Zero)
        {
            // Zero passes; only a strictly negative workflow duration reaches this point.
            var durationPropertyPath =
                PropertyPath.Of(rootPropertyPath, telemetryInstrumentationAndAnalyticsCommon, x => x.WorkflowDuration, nameof(telemetryInstrumentationAndAnalyticsCommon));

            throw new ArgumentOutOfRangeException(
                paramName: durationPropertyPath,
                message: $"Value of \"{durationPropertyPath}\" should be positive.");
        }

        // ensure common workflow lookbackRelative is negative

        if (telemetryInstrumentationAndAnalyticsCommon.WorkflowLookbackRelative?.AsValue() >= TimeSpan.Zero)
        {
            // Worked case: a workflow relative lookback of minus seven days passes, while zero or
            // any positive span throws.
            var lookbackRelativePropertyPath =
                PropertyPath.Of(rootPropertyPath, telemetryInstrumentationAndAnalyticsCommon, x => x.WorkflowLookbackRelative, nameof(telemetryInstrumentationAndAnalyticsCommon));

            throw new ArgumentOutOfRangeException(
                paramName: lookbackRelativePropertyPath,
                message: $"Value of \"{lookbackRelativePropertyPath}\" should be a negative.");
        }

        // ensure common workflow lookbackFrom is past

        if (telemetryInstrumentationAndAnalyticsCommon.WorkflowLookbackFrom > timestamp)
        {
            // An absolute workflow start equal to the timestamp passes; only a later instant
            // fails.
            var lookbackRelativePropertyPath =
                PropertyPath.Of(rootPropertyPath, telemetryInstrumentationAndAnalyticsCommon, x => x.WorkflowLookbackFrom, nameof(telemetryInstrumentationAndAnalyticsCommon));

            throw new ArgumentOutOfRangeException(
                paramName: lookbackRelativePropertyPath,
                message: $"Value of \"{lookbackRelativePropertyPath}\" should be a past {nameof(DateTimeOffset)}.");
        }
    }

    /// <summary>
    /// Reports whether the name is a key in the instrumentation or the analytics datatypes; a
    /// missing section or dictionary counts as not found instead of throwing.
    /// </summary>
    private static bool ExistsInTelemetryInstrumentationOrAnalytics(string datatypeName, Telemetry telemetry)
    {
        return (telemetry.Instrumentation?.Datatypes?.ContainsKey(datatypeName) ?? false)
                || (telemetry.Analytics?.Datatypes?.ContainsKey(datatypeName) ?? false);
    }
}
