using System.Reflection;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

/// <summary>
/// Provides extension methods for <see cref="MethodInfo"/> to facilitate safe method invocation and logging.
/// </summary>
public static class MethodInfoExtensions
{
    /// <summary>
    /// Safely invokes the specified method on the given object with the provided parameters.
    /// If the method invocation fails due to an exception, it logs the exception and returns null.
    /// </summary>
    /// <param name="method">The method information representing the method to be invoked.</param>
    /// <param name="obj">The instance on which the method is to be invoked.</param>
    /// <param name="parameters">An array of argument values to pass to the method being invoked.</param>
    /// <returns>
    /// The result of the method invocation, or <c>null</c> if an exception occurred during the invocation.
    /// </returns>
    /// <exception cref="ArgumentNullException">Thrown when the instance is null.</exception>
    public static object? SafeInvoke(this MethodInfo method, object obj, object?[]? parameters)
    {
        // Without a log, failures return null silently.
        return SafeInvoke(method, obj, null, parameters);
    }

    /// <summary>
    /// Safely invokes the specified method on the given object with the provided parameters,
    /// logging any exceptions that occur during the invocation.
    /// </summary>
    /// <param name="method">The method information representing the method to be invoked.</param>
    /// <param name="obj">The instance on which the method is to be invoked.</param>
    /// <param name="log">The logging interface used to log error messages if an exception occurs. This parameter can be null.</param>
    /// <param name="parameters">An array of argument values to pass to the method being invoked.</param>
    /// <returns>
    /// The result of the method invocation, or <c>null</c> if an exception occurred during the invocation.
    /// </returns>
    /// <exception cref="ArgumentNullException">Thrown when the instance is null.</exception>
    public static object? SafeInvoke(this MethodInfo method, object obj, IDtpLog? log, object?[]? parameters)
    {
        // A null target throws even for static methods, where Invoke itself would accept null.
        ArgumentNullException.ThrowIfNull(obj, nameof(obj));
            
        try
        {
            // Exceptions thrown by the method arrive wrapped in TargetInvocationException, so the
            // logged exception is the wrapper.
            return method.Invoke(obj, parameters);
        }
        catch (Exception ex)
        {
            // Logged at Debug level only, and every exception, including argument mismatches,
            // collapses to a null return.
            log?.Debug(ex, $"Failed to invoke {method.Name}");
        }

        // A null result can't be told apart from a method that legitimately returned null or void.
        return null;
    }
}
