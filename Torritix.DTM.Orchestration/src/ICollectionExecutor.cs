namespace Torritix.DTM.Orchestration;

/// <summary>
/// The executor that runs collections through the instrumentation request handler.
/// </summary>
public interface ICollectionExecutor : IExecutor
{
}
