using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

using Torritix.TechHub.ClientRequestHandler.Service.Interfaces.ClientRequestHandlers;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Common.DatatypeMetadata;
using Torritix.TechHub.Common.Interfaces.Metadata;
using Torritix.TechHub.Common.Logging;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Interfaces.DatapointFetcher;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// This is the runtime model for the workflow definition.
    /// </summary>
    internal record WorkflowDefinition
    {
        private readonly IDtpLog? _log;

        /// <summary>
        /// Parsing happens here, but validation does not. A parsed definition may be inconsistent
        /// until Validate is called.
        /// </summary>
        private WorkflowDefinition( string json, IDtpLog? dtpLog)
        {
            _log = dtpLog;
            (CollectionDuration, AnalyticsDuration, Datatypes) =  WorkflowParser.ParseDatatypes(json);
        }
        /// <summary>
        /// List of <c>WorkflowDatatypes</c>.
        /// </summary>
        public IEnumerable<WorkflowDatatype> Datatypes
        {
            get;
            private set;
        } = null!;

        /// <summary>
        /// Duration of the CollectionTimeFrame.
        /// </summary>
        public TimeSpan CollectionDuration
        {
            get;
            private set;
        } = TimeSpan.Zero;

        /// <summary>
        /// Duration of the AlertTimeFrame.
        /// </summary>
        public TimeSpan? AnalyticsDuration
        {
            get;
            private set;
        } = TimeSpan.Zero;

        /// <summary>
        /// <c>Parse</c> ​takes a json and our IDtpLog instance for logging purposes ​and returns a <c>WorkflowDefinition</c>​ object.
        /// </summary>
        /// <param name="json">A json is a workflow definition.</param>
        /// <param name="dtpLog">IDtpLog instance for logging purposes.</param>
        /// <returns>A <c>WorkflowDefinition</c>​ object.</returns>
        public static WorkflowDefinition Parse(string json, IDtpLog? dtpLog) => new(json, dtpLog);

        /// <summary>
        /// Validate takes no parameters and does not return a value. It just performs
        /// the necessary validations on the declared workflows.
        /// </summary>
        /// <exception cref="WorkflowConfigurationException">Workflow is not valid.</exception>
        public void Validate()
        {
            // AnalyticsDuration is nullable, and a lifted comparison with null is false, so a
            // missing analytics duration passes this check. Zero durations also pass; only
            // negative values are rejected.
            if (this.CollectionDuration < TimeSpan.Zero ||
                this.AnalyticsDuration < TimeSpan.Zero)
                throw new WorkflowConfigurationException("All durations must be positive value and the {WorflowParser.Instrumentation} or {WorflowParser.Analytics} section, or both, must be specified.");

            // Equal durations are allowed. With collection at 10 minutes, analytics of 10 minutes
            // passes and 15 minutes throws. A null analytics duration compares false and passes.
            if (this.AnalyticsDuration > this.CollectionDuration)
                throw new WorkflowConfigurationException($"Analysis duration: {this.AnalyticsDuration} must be less than or equal to collection duration: {this.CollectionDuration}");

            // Datatypes are checked in order and the first invalid one throws, so later ones go
            // unchecked. An empty list passes.
            foreach (WorkflowDatatype workflow in Datatypes)
                workflow.Validate(this._log);
        }
    }

    /// <summary>
    /// This class represents a single datatype and its corrsponding
    /// list of actions.
    /// </summary>
    /// <param name="Type">Ether Instrumentation or Analytics.</param>
    /// <param name="Name">Datatype name.</param>
    /// <param name="Actions">Workflow action.</param>
    internal record WorkflowDatatype(WorkflowType Type, string Name, IEnumerable<WorkflowAction> Actions)
    {
        /// <summary>
        /// This method validates the workflow datatype.
        /// </summary>
        /// <param name="log">IDtpLog instance for logging purposes.</param>
        /// <exception cref="WorkflowConfigurationException">Workflow has invalid datatype.</exception>
        public void Validate(IDtpLog? log)
        {
            // ensure name specified is the correct datatype for Instrumentation or Analytics
            foreach (WorkflowAction action in Actions)
            {
                // The type check runs once per action. When Actions is empty, neither the name nor
                // any action is validated.
                switch (Type)
                {
                    case WorkflowType.Instrumentation:
                        // IsNullOrWhiteSpace short-circuits, so the vault lookup never sees a null
                        // or blank name.
                        if (string.IsNullOrWhiteSpace(this.Name) || !DatatypeMetadataVault.IsCollectionDatatype(this.Name))
                            throw new WorkflowConfigurationException($"Instrumentation: \"{Name}\" is not a collection datatype.");
                        break;
                    case WorkflowType.Analytics:
                        // Either an analysis or an alert datatype is accepted here. The action
                        // validation below narrows this further.
                        if (string.IsNullOrWhiteSpace(this.Name) ||
                            (!DatatypeMetadataVault.IsAnalysisDatatype(Name) && !DatatypeMetadataVault.IsAlertDatatype(Name)))
                            throw new WorkflowConfigurationException($"Analytics: \"{Name}\" is not an analysis or alert datatype.");
                        break;
                }
                // The name is checked above before the id lookup, but only for Instrumentation and
                // Analytics. Any other WorkflowType value reaches this lookup unchecked.
                action.Validate(DatatypeMetadataVault.GetDatatypeId(Name), log);
            }
        }
    }

    /// <summary>
    /// Base class for all workflow actions. Encapsulates common information
    /// like duration.
    /// </summary>
    /// <param name="WorkflowDuration">Duration of Instrumentation or Analytics section, whichever is appropriate.</param>
    internal abstract record WorkflowAction(TimeSpan WorkflowDuration)
    {
        /// <summary>
        /// Called to validate the action based out of datatype metadata.
        /// </summary>
        /// <param name="datatypeId">Id of the datatype.</param>
        /// <param name="log">IDtpLog instance for logging purposes.</param>
        public abstract void Validate(DatatypeId datatypeId, IDtpLog? log);
    }

    /// <summary>
    /// Represents the collect action within a datatype's list of actions.
    /// </summary>
    /// <param name="Duration">Duration of the collect action.</param>
    /// <param name="CollectionInterval">INterval to collect data points.</param>
    /// <param name="OnDemandSnapShot">For on-demand collections.</param>
    /// <param name="WorkflowDuration">Duration of the collection section.</param>
    internal record CollectAction(TimeSpan Duration,
                                  TimeSpan? CollectionInterval,
                                  SnapShotFlags? OnDemandSnapShot,
                                  TimeSpan WorkflowDuration) : WorkflowAction(WorkflowDuration)
    {
        /// <summary>
        /// Called to validate the action based out of datatype metadata.
        /// </summary>
        /// <param name="datatypeId">Id of the datatype.</param>
        /// <param name="log">IDtpLog instance for logging purposes.</param>
        /// <exception cref="WorkflowConfigurationException">Workflow has invalid collect action.</exception>
        public override void Validate(DatatypeId datatypeId, IDtpLog? log)
        {
            // A null result means the id has no collection metadata, so the datatype cannot be
            // collected.
            if (DatatypeMetadataVault.Collection.GetMetadata(datatypeId) is not { } metadata)
                throw new WorkflowConfigurationException($"{datatypeId} is not a collection datatype and cannot use CollectAction.");

            // Only OnInterval and OnDemand triggers get extra checks. Other triggers pass with
            // just the metadata lookup.
            switch (metadata.Trigger)
            {
                case CollectionTrigger.OnInterval:
                    // A null interval compares false and passes. Equal values are allowed: an
                    // interval of 30 seconds in a 30 second duration passes, and in a 10 second
                    // duration it throws.
                    if (CollectionInterval > Duration)
                        throw new WorkflowConfigurationException($"CollectionInterval: {CollectionInterval.Value} must be less than or equal to the duration: {Duration}");
                    break;
                case CollectionTrigger.OnDemand:
                    // An on-demand collection needs a snapshot flag that is both present and not
                    // None.
                    if (!OnDemandSnapShot.HasValue)
                        throw new WorkflowConfigurationException($"{metadata.Name}  does not have OnDemandSnapShot specified.");
                    else if (OnDemandSnapShot.Value.Equals(SnapShotFlags.None))
                        throw new WorkflowConfigurationException($"{metadata.Name} does not have valid OnDemandSnapShot specified.");
                    break;
            }
        }
    }

    /// <summary>
    /// Represents the compute action within a datatype's list of actions.
    /// </summary>
    /// <param name="Duration">Duration of the collect action.</param>
    /// <param name="WorkflowDuration">Duration of the analystics section.</param>
    internal record ComputeAction(TimeSpan Duration,TimeSpan WorkflowDuration) : WorkflowAction(WorkflowDuration)
    {
        /// <summary>
        /// Called to validate the action based out of datatype metadata.
        /// </summary>
        /// <param name="datatypeId">Id of the datatype.</param>
        /// <param name="log">IDtpLog instance for logging purposes.</param>
        /// <exception cref="WorkflowConfigurationException">Workflow has invalid compute action.</exception>
        public override void Validate(DatatypeId datatypeId, IDtpLog? log)
        {
            // Compute actions take their metadata from the alert vault, so a datatype with only
            // analysis metadata fails here.
            if (DatatypeMetadataVault.Alert.GetMetadata(datatypeId) is not { } metadata)
                throw new WorkflowConfigurationException($"{datatypeId} is not a datatype and cannot use ComputeAction.");

            if (metadata is not { } alertMetadata)
                throw new WorkflowConfigurationException($"{metadata.Name} is not a alert datatype and cannot use ComputeAction.");

            // An alert datatype of any other alert type cannot use a compute action.
            if (alertMetadata.AlertType is not AlertType.Compute)
                throw new WorkflowConfigurationException($"{alertMetadata.Name} has to be {AlertType.Compute} alert to use {nameof(ComputeAction)}.");

            // The action must fit inside its section. A 5 minute compute in a 5 minute section
            // passes, and a 6 minute compute throws.
            if (Duration > WorkflowDuration)
                throw new WorkflowConfigurationException($"Duration: {Duration} must be less than or equal to the workflow duration: {WorkflowDuration}");
        }
    }

    /// <summary>
    /// Represents the monitor action within an analytics datatype's list of actions.
    /// </summary>
    /// <param name="Duration">Duration of the monitor action.</param>
    /// <param name="WorkflowDuration">Duration of the analystics section.</param>
    internal record MonitorAction(TimeSpan Duration,TimeSpan WorkflowDuration) : WorkflowAction(WorkflowDuration)
    {
        /// <summary>
        /// Called to validate the action based out of datatype metadata.
        /// </summary>
        /// <param name="datatypeId">Id of the datatype.</param>
        /// <param name="log">IDtpLog instance for logging purposes.</param>
        /// <exception cref="WorkflowConfigurationException">Workflow has invalid monitor action.</exception>
        public override void Validate(DatatypeId datatypeId, IDtpLog? log)
        {
            // Monitor actions take their metadata from the alert vault, so a datatype with only
            // analysis metadata fails here.
            if (DatatypeMetadataVault.Alert.GetMetadata(datatypeId) is not { } metadata)
                throw new WorkflowConfigurationException($"{datatypeId} is not a datatype and cannot use MonitorAction.");

            if (metadata is not { } alertMetadata)
                throw new WorkflowConfigurationException($"{metadata.Name} is not a alert datatype and cannot use MonitorAction.");

            // An alert datatype of any other alert type cannot use a monitor action.
            if (alertMetadata.AlertType is not AlertType.Monitor)
                throw new WorkflowConfigurationException($"{alertMetadata.Name} has to be {AlertType.Monitor} alert to use {nameof(MonitorAction)}.");

            // Equal durations are allowed, as for ComputeAction. Only a monitor longer than its
            // section throws.
            if (Duration > WorkflowDuration)
                throw new WorkflowConfigurationException($"Duration: {Duration} must be less than or equal to the workflow duration: {WorkflowDuration}");
        }
    }
}
