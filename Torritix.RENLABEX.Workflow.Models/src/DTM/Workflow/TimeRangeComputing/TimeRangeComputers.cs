/*
 * Builds lookup tables that map an action type to the computer handling it, one table for
 * instrumentation parents and one for analytics parents. Each call creates new computer instances
 * that share the given logger. Each table is keyed by the computer's SupportedActionType, so
 * callers find the computer for an action by its runtime type.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.TimeRangeComputing;

internal static class TimeRangeComputers
{
    public static IReadOnlyDictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryInstrumentation>> GetInstrumentationActionsTimeRangeComputers(IDtpLog logger)
    {
        var dict = new Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryInstrumentation>>();

        var collectActionTimeRangeComputer = new InstrumentationDatatypeCollectActionTimeRangeComputer(logger);
        // Indexer assignment rather than Add, so a second computer reporting the same type would
        // replace the first instead of throwing.
        dict[collectActionTimeRangeComputer.SupportedActionType] = collectActionTimeRangeComputer;

        var retrieveActionTimeRangeComputer = new InstrumentationDatatypeRetrieveActionTimeRangeComputer(logger);
        dict[retrieveActionTimeRangeComputer.SupportedActionType] = retrieveActionTimeRangeComputer;

        return dict;
    }

    public static IReadOnlyDictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryAnalytics>> GetAnalyticsActionsTimeRangeComputers(IDtpLog logger)
    {
        // Holds the four analytics computers: analyze, compute, monitor and retrieve.
        var dict = new Dictionary<Type, IDatatypeActionTimeRangeComputer<TelemetryAnalytics>>();

        var computeActionTimeRangeComputer = new AnalyticsDatatypeAnalyzeActionTimeRangeComputer(logger);
        dict[computeActionTimeRangeComputer.SupportedActionType] = computeActionTimeRangeComputer;

        var analyzeActionTimeRangeComputer = new AnalyticsDatatypeComputeActionTimeRangeComputer(logger);
        dict[analyzeActionTimeRangeComputer.SupportedActionType] = analyzeActionTimeRangeComputer;

        var monitorActionTimeRangeComputer = new AnalyticsDatatypeMonitorActionTimeRangeComputer(logger);
        dict[monitorActionTimeRangeComputer.SupportedActionType] = monitorActionTimeRangeComputer;

        var retrieveActionTimeRangeComputer = new AnalyticsDatatypeRetrieveActionTimeRangeComputer(logger);
        dict[retrieveActionTimeRangeComputer.SupportedActionType] = retrieveActionTimeRangeComputer;

        return dict;
    }
}
