namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The plugins' message strings.
    /// </summary>
    internal static class StringResource
    {
        /// <summary>
        /// Logged when an operation is called on an object that has been disposed.
        /// </summary>
        internal const string DisposedObjectOperationMessage = "An operation was attempted on a disposed object.";
    }
}
