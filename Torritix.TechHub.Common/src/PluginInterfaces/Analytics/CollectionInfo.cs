namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// Provides metadata about a collection such as the total count of items as well as the duration that covers the entire collection.
    /// This can be used when performing collection wide analysis to avoid recalculating the total count or calculate the duration.
    /// </summary>
    /// <param name="SampleCount">Total number of items in the collection</param>
    /// <param name="TotalDuration">The duration that all entire collection covers</param>
    public record CollectionInfo(int SampleCount, TimeSpan TotalDuration)
    {
    }
}
