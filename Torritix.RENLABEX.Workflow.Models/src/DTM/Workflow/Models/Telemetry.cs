/*
 * Models a workflow telemetry document as plain data, with no behaviour beyond storing values. The
 * root object holds header, instrumentation, analytics and transmission sections. Each section is
 * created as a new instance when the root is constructed. The analytics section maps datatype
 * names to settings for up to four actions: analyze, compute, monitor and retrieve. Several of
 * these settings pair a kind with an optional duration or date.
 */
namespace Torritix.DTM.Workflow.Models;

using System;
using System.Collections.Generic;

using Torritix.DTM.Workflow;


/// <summary>
/// Each section starts as a new instance, but the setters accept any value, so a section can later
/// be replaced or set to null.
/// </summary>
internal class Telemetry
{
    public TelemetryHeader Header { get; set; } = new ();
    public TelemetryInstrumentation Instrumentation { get; set; } = new ();
    public TelemetryAnalytics Analytics { get; set; } = new ();
    public TelemetryTransmission Transmission { get; set; } = new ();
}

/// <summary>
/// Adds workflow-wide settings to the members it inherits from
/// TelemetryInstrumentationAndAnalyticsCommon.
/// </summary>
internal record TelemetryAnalytics : TelemetryInstrumentationAndAnalyticsCommon
{
    private DateOnly? workflowDate;
    public DateOnly? WorkflowDate { get => this.workflowDate; set => this.workflowDate = value; }


    private TelemetryAnalyticsRetrievalOption? workflowRetrievalOption;
    public TelemetryAnalyticsRetrievalOption? WorkflowRetrievalOption { get => this.workflowRetrievalOption; set => this.workflowRetrievalOption = value; }

    private TelemetryAnalyticsDatatypes datatypes;
    public TelemetryAnalyticsDatatypes Datatypes { get => this.datatypes; set => this.datatypes = value; }


    /// <summary>
    /// Starts Datatypes as an empty dictionary rather than null. WorkflowDate and
    /// WorkflowRetrievalOption stay null until assigned.
    /// </summary>
    public TelemetryAnalytics() => this.datatypes = new TelemetryAnalyticsDatatypes();
}



/// <summary>
/// Keys are datatype names, compared with the default case-sensitive string comparer. With a
/// duplicate key, Add throws, while indexer assignment replaces the existing entry.
/// </summary>
internal class TelemetryAnalyticsDatatypes : Dictionary<string, TelemetryAnalyticsDatatypeActions>
{
}

/// <summary>
/// All four action references stay null until assigned, so a datatype entry can configure any
/// subset of the actions. Record equality compares each action in turn.
/// </summary>
internal record TelemetryAnalyticsDatatypeActions
{
    private TelemetryAnalyticsDatatypeAnalyzeAction analyze;
    public TelemetryAnalyticsDatatypeAnalyzeAction Analyze { get => this.analyze; set => this.analyze = value; }

    private TelemetryAnalyticsDatatypeComputeAction compute;
    public TelemetryAnalyticsDatatypeComputeAction Compute { get => this.compute; set => this.compute = value; }

    private TelemetryAnalyticsDatatypeMonitorAction monitor;
    public TelemetryAnalyticsDatatypeMonitorAction Monitor { get => this.monitor; set => this.monitor = value; }

    private TelemetryAnalyticsDatatypeRetrieveAction retrieve;
    public TelemetryAnalyticsDatatypeRetrieveAction Retrieve { get => this.retrieve; set => this.retrieve = value; }
}

/// <summary>
/// Has the same shape as the compute action. The only difference is the enum type of the on-demand
/// setting.
/// </summary>
internal record TelemetryAnalyticsDatatypeAnalyzeAction : TelemetryLookbackInheritableCommon
{
    /// <summary>
    /// Pairs a value from TelemetryDurationInheritableKind with an optional TimeSpan.
    /// PolymorphicValue, not this record, decides how the two are combined.
    /// </summary>
    private Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> duration;
    public Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> Duration { get => this.duration; set => this.duration = value; }

    private TelemetryAnalyticsAnalyzeOnDemandAnalysisType? onDemandAnalysis;
    public TelemetryAnalyticsAnalyzeOnDemandAnalysisType? OnDemandAnalysis { get => this.onDemandAnalysis; set => this.onDemandAnalysis = value; }

    private Polymorfic.PolymorphicValue<TelemetryDateInheritableKind, DateOnly?> date;
    public Polymorfic.PolymorphicValue<TelemetryDateInheritableKind, DateOnly?> Date { get => this.date; set => this.date = value; }
}

internal record TelemetryAnalyticsDatatypeComputeAction : TelemetryLookbackInheritableCommon
{
    private Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> duration;
    public Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> Duration { get => this.duration; set => this.duration = value; }

    private TelemetryAnalyticsComputeOnDemandComputationType? onDemandComputation;
    public TelemetryAnalyticsComputeOnDemandComputationType? OnDemandComputation { get => this.onDemandComputation; set => this.onDemandComputation = value; }

    private Polymorfic.PolymorphicValue<TelemetryDateInheritableKind, DateOnly?> date;
    public Polymorfic.PolymorphicValue<TelemetryDateInheritableKind, DateOnly?> Date { get => this.date; set => this.date = value; }
}

/// <summary>
/// Carries only a duration. Unlike the other three actions, it does not derive from
/// TelemetryLookbackInheritableCommon.
/// </summary>
internal record TelemetryAnalyticsDatatypeMonitorAction
{
    private Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> duration;
    public Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?> Duration { get => this.duration; set => this.duration = value; }
}

internal record TelemetryAnalyticsDatatypeRetrieveAction : TelemetryLookbackInheritableCommon
{
    /// <summary>
    /// This per-datatype option uses a different type from WorkflowRetrievalOption on
    /// TelemetryAnalytics.
    /// </summary>
    private TelemetryAnalyticsRetrievalOptionInheritableKind? retrievalOption;
    public TelemetryAnalyticsRetrievalOptionInheritableKind? RetrievalOption { get => this.retrievalOption; set => this.retrievalOption = value; }
}

/// <summary>
/// No field has an initializer, so the three strings default to null and ClientWorkflowId stays
/// null until set.
/// </summary>
internal record TelemetryHeader
{
    private string schemaVersion;
    private Guid? clientWorkflowId;
    private string version;
    private string name;

    public string SchemaVersion { get => this.schemaVersion; set => this.schemaVersion = value; }
    public Guid? ClientWorkflowId { get => this.clientWorkflowId; set => this.clientWorkflowId = value; }
    public string Version { get => this.version; set => this.version = value; }
    public string Name { get => this.name; set => this.name = value; }
}
