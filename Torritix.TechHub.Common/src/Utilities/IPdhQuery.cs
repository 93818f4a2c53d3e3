/*
 * Disposable query that lists a category's instance names, creates counters and collects their
 * data.
 */
namespace Torritix.TechHub.Common.Utilities
{
    public interface IPdhQuery : IDisposable
    {
        string[] GetInstanceNames(string categoryName);

        /// <summary>
        /// instName defaults to null, so a counter can be created without naming an instance.
        /// </summary>
        IPdhCounter CreateCounter(string category, string counterName, string instName = null);

        void CollectData();
    }
}
