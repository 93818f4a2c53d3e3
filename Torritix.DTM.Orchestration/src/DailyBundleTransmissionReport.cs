using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// This record represents a daily report of lack of transmissions
/// </summary>
/// <param name="SuccessfulTransmissions">all of the other (not failed) transmissions</param>
/// <param name="DaysWithMissingWorkflows">failed transmissions, keyed by date</param>
internal record DailyBundleTransmissionReport(
	IEnumerable<DailyBundleTransmissions> SuccessfulTransmissions,
	Dictionary<DateOnly, MissingDayWorkflowInfo> DaysWithMissingWorkflows);
