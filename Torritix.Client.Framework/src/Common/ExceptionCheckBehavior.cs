namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What reading the values of a registry key does with a value that can't be read.
    /// </summary>
    public enum ExceptionCheckBehavior
    {
        /// <summary>The read fails.</summary>
        RaiseExceptions,
        /// <summary>The value is logged and left out.</summary>
        SuppressValueError,
        ThrowException = RaiseExceptions,
    }
}
