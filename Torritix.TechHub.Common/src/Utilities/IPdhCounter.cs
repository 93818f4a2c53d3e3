namespace Torritix.TechHub.Common.Utilities
{
    /// <summary>
    /// A single performance counter created by IPdhQuery. Dispose it to release the counter.
    /// </summary>
    public interface IPdhCounter : IDisposable
    {
        /// <summary>
        /// Read the value from the counter.
        /// </summary>
        /// <typeparam name="T">The value type to return.</typeparam>
        /// <returns>The value of the PDH counter.</returns>
        T ReadValue<T>() where T : struct;
    }
}
