/*
 * Declares an attribute that marks a class or method with the user identity to run under and a
 * default-collection flag, plus a static helper that finds the user-process plugins through an
 * agent and routes calls through the proxy, turning a missing proxy, a non-functional proxy or a
 * thrown exception into a logged false result.
 */
using System.Diagnostics;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.UserSession;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public sealed class UserSessionAttribute : Attribute
{
    public enum UserIdentity
    {
        /// <summary>
        /// Numbering starts at 1, so default(UserIdentity), which is 0, matches no named member.
        /// </summary>
        Admin = 1,
        CurrentUser,
        SessionAccount,
        ActiveConsole,
        AllUsers
    }

    public UserSessionAttribute(UserIdentity userIdentity = UserIdentity.CurrentUser, bool DefaultCollection = true)
    {
        ExecutionIdentity = userIdentity;
        // The parameter shares the property's name, so this. is needed to reach the property.
        this.DefaultCollection = DefaultCollection;
    }

    public UserIdentity ExecutionIdentity { get; }
    public bool DefaultCollection { get; }
}

public static class Helper
{

    public static bool InSessionZero => _inSessionZero;

    public static IUserProcessProxy? GetProxyInstance(IAgent agent)
    {
        // The first non-null result is cached for all agents; a null result is not stored, so
        // later calls look again.
        return _proxy ??= agent.PluginManager?.FindPluginsByType<IUserProcessProxy>()?.FirstOrDefault();
    }

    public static IUserProcess? GetPluginInstance(IAgent agent)
    {
        return _plugin ??= agent.PluginManager?.FindPluginsByType<IUserProcess>()?.FirstOrDefault();
    }

    public static bool InvokeInUserProcess<TResult>(
        Func<IUserProcessProxy, TResult> invocation,
        IAgent                           agent,
        IDtpLog                          log,
        out TResult                      value)
    {
        // On every false return the caller gets default(TResult).
        value = default!;

        IUserProcessProxy? proxy = GetProxyInstance(agent);
        
        if (proxy is null)
        {
            log.Error("Cannot find the plugin instance of IUserProcessProxy");
            return false;
        }

        // A proxy that exists but is not functional is treated like a missing one.
        if (!proxy.IsFunctional)
        {
            log.Error($"Cannot communicate with the user session agent");
            return false;
        }

        try
        {
            value = invocation(proxy);
            return true;
        }
        catch (Exception e)
        {
            log.Error(e, $"Failed to call to the user session agent");
            return false;
        }
    }

    public static bool InvokeInUserProcess(Action<IUserProcessProxy> invocation, IAgent agent, IDtpLog log)
    {
        // Wraps the action as a function returning null so both overloads share the same checks
        // and logging.
        return InvokeInUserProcess<object?>(p =>
                                   {
                                       invocation(p);
                                       return null;
                                   },
                                   agent,
                                   log,
                                   out _);
    }

    #region Internal Fields

    /// <summary>
    /// Computed once when Helper is first initialized; true when the current process runs in
    /// session 0.
    /// </summary>
    private static readonly bool _inSessionZero = Process.GetCurrentProcess().SessionId == 0;
    private static          IUserProcessProxy? _proxy = null;
    private static          IUserProcess? _plugin = null;

    #endregion Internal Fields
}
