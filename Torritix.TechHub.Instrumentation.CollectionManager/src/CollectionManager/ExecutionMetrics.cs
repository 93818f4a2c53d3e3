/*
 * Accumulates elapsed times in milliseconds so callers can read their count, minimum, maximum and
 * mean, all updated by each Register call.
 */
namespace Torritix.TechHub.Instrumentation.CollectionManager;

partial class CollectionManager
{
    /// <summary>
    /// Simple internal class to keep track of execution times: count, minimum, maximum and average.
    /// </summary>
    private class ExecutionMetrics
    {
        private double _totalElapsedMs;

        public long EvalCount { get; private set; }

        /// <summary>
        /// Starts at int.MaxValue, and Max at int.MinValue, so the first Register sets both; before
        /// any call they keep these extremes.
        /// </summary>
        public int Min { get; private set; } = int.MaxValue;

        public int Max { get; private set; } = int.MinValue;

        public float Average
        {
            get
            {
                // With no samples this returns 0 instead of dividing by zero; after registering 10
                // and 20 it returns 15.
                if (EvalCount <= 0)
                {
                    return 0;
                }

                return (float)(_totalElapsedMs / EvalCount);
            }
        }

        public void Register(int elapsedMs)
        {
            _totalElapsedMs += elapsedMs;
            if (elapsedMs < Min)
            {
                Min = elapsedMs;
            }

            if (elapsedMs > Max)
            {
                Max = elapsedMs;
            }

            EvalCount++;
        }
    }
}
