namespace Torritix.DTM.Orchestration;

/// <summary>
/// The executor that runs analyses and alerts through the analytics request handler.
/// </summary>
public interface IAnalyticsExecutor : IExecutor
{
}
