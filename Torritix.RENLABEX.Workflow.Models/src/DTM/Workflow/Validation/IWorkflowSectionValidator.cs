namespace Torritix.DTM.Workflow.Validation;

using Torritix.DTM.Workflow.Models;
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Checks each section and action of a parsed workflow; a failure throws ArgumentException (or a
/// subtype) whose paramName is the property path of the offending value.
/// </summary>
internal interface IWorkflowSectionValidator
{
    void Validate(Telemetry sourceTelemetry, string rootPropertyPath);

    void Validate(TelemetryInstrumentation sourceInstrumentation, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(TelemetryInstrumentation sourceInstrumentation, string datatypeName, TelemetryInstrumentationDatatypeActions sourceActions, string rootPropertyPath);

    void Validate(TelemetryInstrumentation sourceInstrumentation, ICollectionDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryInstrumentationDatatypeCollectAction sourceCollectAction, string rootPropertyPath);

    void Validate(TelemetryInstrumentation sourceInstrumentation, ICollectionDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryInstrumentationDatatypeRetrieveAction sourceRetrieveAction, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, string datatypeName, TelemetryAnalyticsDatatypeActions sourceActions, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryAnalyticsDatatypeAnalyzeAction sourceAnalyzeAction, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryAnalyticsDatatypeComputeAction sourceComputeAction, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryAnalyticsDatatypeMonitorAction sourceMonitorAction, string rootPropertyPath);

    void Validate(TelemetryAnalytics sourceAnalytics, IDatatypeMetadata datatypeMetadata, DatatypeFlavor datatypeFlavor, TelemetryAnalyticsDatatypeRetrieveAction sourceRetrieveAction, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(Telemetry sourceTelemetry, TelemetryTransmission sourceTransmission, DateTimeOffset timestamp, string rootPropertyPath);

    void Validate(Telemetry sourceTelemetry, TelemetryTransmissionSchedule sourceTransmissionSchedule, string rootPropertyPath);
}
