namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

/// <summary>
///     Provides extension methods for delegate and System.Action operations with built-in error handling.
/// </summary>
public static class DelegateExtensions
{
    /// <summary>
    ///     Safely executes a delegate that may throw an exception.
    /// </summary>
    /// <typeparam name="ReturnType">The return type of the delegate.</typeparam>
    /// <param name="method">The delegate to execute.</param>
    /// <param name="args">The arguments to pass to the delegate.</param>
    /// <returns>The result of the delegate or default(ReturnType) if an exception is thrown.</returns>
    public static ReturnType SafeInvoke<ReturnType>(this Delegate method, params Object[] args)
    {
        try
        {
            // DynamicInvoke wraps errors thrown by the target in TargetInvocationException. A
            // wrong argument count or type, or a result that cannot be cast to ReturnType, also
            // ends in default.
            return (ReturnType)method.DynamicInvoke(args);
        }
        catch (Exception)
        {
            // A null result and a swallowed failure look the same to the caller.
            return default;
        }
    }
}
