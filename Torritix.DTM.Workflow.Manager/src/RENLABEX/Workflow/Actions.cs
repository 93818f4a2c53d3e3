/*
 * Checks workflow action records against datatype metadata and throws
 * WorkflowConfigurationException when a configuration is invalid. AnalyzeAction needs analysis
 * metadata for the datatype and a Duration no longer than the workflow. RetrieveAction also works
 * out its retrieval window: Validate sets FromTime and ToTime as side effects, so read them only
 * after Validate has run. That window is clamped to the workflow's end and must span at least five
 * seconds.
 */
using System;
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// Represents the Analyze workflow action
/// </summary>
internal record AnalyzeAction(TimeSpan Duration, TimeSpan WorkflowDuration) : WorkflowAction(WorkflowDuration)
{
  /// <inheritdoc />
  public override void Validate(DatatypeId datatypeId, IDtpLog log)
  {
    IAnalysisDatatypeMetadata? alertMetadata = DatatypeMetadataVault.Analysis.GetMetadata(datatypeId);
    if (alertMetadata is null)
    {
      throw new WorkflowConfigurationException($"{datatypeId} is not a alert datatype and cannot use {nameof(AnalyzeAction)}.");
    }
    // Equal durations are accepted; only a longer Duration is rejected.
    if (Duration > WorkflowDuration)
    {
      throw new WorkflowConfigurationException($"Duration: {Duration} must be less than or equal to the workflow duration: {WorkflowDuration}");
    }
  }
}

/// <summary>
/// Represents a Retrieve workflow action
/// </summary>
internal record RetrieveAction(TimeSpan? LookBackRelative, TimeSpan? LookBackSpan, DateTimeOffset? LookBackFrom, TimeSpan WorkflowDuration) : WorkflowAction(WorkflowDuration)
{
  public DateTimeOffset FromTime { get; private set; }
  public DateTimeOffset ToTime { get; private set; }

  /// <inheritdoc />
  public override void Validate(DatatypeId datatypeId, IDtpLog log)
  {
    IDatatypeMetadata? metadata = DatatypeMetadataVault.GetMetadata(datatypeId);
    if (metadata is null)
    {
      throw new WorkflowConfigurationException($"{datatypeId} is not a datatype and cannot use {nameof(RetrieveAction)}.");
    }

    if (LookBackRelative is not null && LookBackFrom is not null)
    {
      throw new WorkflowConfigurationException($"{metadata.Name} {nameof(LookBackRelative)} and {nameof(LookBackFrom)} cannot be specified together.");
    }
    // This throws for zero or any positive value, so only a negative offset gets past it.
    if (LookBackRelative is not null && LookBackRelative >= TimeSpan.Zero)
    {
      throw new WorkflowConfigurationException($"{metadata.Name} {nameof(LookBackRelative)}: {LookBackRelative} must be greater than 0.");
    }
    if (LookBackSpan is not null && LookBackSpan <= TimeSpan.Zero)
    {
      throw new WorkflowConfigurationException($"{metadata.Name} LookBackSpan: {LookBackSpan} must be greater than 0.");
    }
    if (LookBackRelative is not null)
    {
      // Adding the negative offset moves back from now, so -1h gives a FromTime one hour ago. If
      // neither look-back value is set, FromTime keeps its earlier value, which is default on the
      // first call.
      FromTime = DateTimeOffset.Now.Add(LookBackRelative.Value);
    }
    if (LookBackFrom is not null)
    {
      FromTime = LookBackFrom.Value;
    }

    // This reads the clock again, apart from the reading used for FromTime.
    DateTimeOffset now = DateTimeOffset.Now;
    ToTime = now;
    if (LookBackSpan is not null)
    {
      ToTime = FromTime.Add(LookBackSpan.Value);
    }

    if (FromTime > now || ToTime <= FromTime)
    {
      throw new WorkflowConfigurationException($"{metadata.Name} FromTime: {FromTime} cannot be in the future & ToTime: {ToTime} must be after FromTime.");
    }
    // With FromTime at -1h, a 3h span and a 1h workflow, ToTime would be now+2h, so it is clamped
    // to now+1h.
    if (ToTime > now + WorkflowDuration)
    {
      ToTime = now + WorkflowDuration;
      log.Warning($"{metadata.Name} ToTime: {ToTime} is beyond the workflow duration. Setting ToTime to {now + WorkflowDuration}.");
    }
    // This runs after clamping, so a short workflow can shrink the window below the minimum.
    if (ToTime - FromTime < TimeSpan.FromSeconds(5))
    {
      throw new WorkflowConfigurationException($"{metadata.Name} FromTime: {FromTime} and ToTime: {ToTime} must be at least 5 seconds apart.");
    }
  }
}
