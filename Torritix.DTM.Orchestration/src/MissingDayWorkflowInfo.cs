using Torritix.TechHub.Common;
using System.Collections.Generic;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// This record is created to maintain the disposition of failures such that only one
/// workflow is written to the dropbox directory each day
/// </summary>
/// <param name="WorkflowJson">The new workflow</param>
/// <param name="MissingBundleTypes">A list of bundle types that we previously attempted to acquire for this day</param>
internal record MissingDayWorkflowInfo(string WorkflowJson, List<BundleType> MissingBundleTypes);
