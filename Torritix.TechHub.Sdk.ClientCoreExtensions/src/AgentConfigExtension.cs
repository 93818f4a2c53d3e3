/*
 * Runs an agent built from an IAgentConfig and logs unhandled exceptions for the whole process.
 * The static constructor runs once, before the first RunAgent call. It subscribes to AppDomain
 * unhandled exceptions and creates the "DTP" source in the Windows Application event log if that
 * source is missing. The three shorter RunAgent overloads forward to the full one, passing null
 * args and false where a value is not given.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using System;
using System.Diagnostics;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Sdk.ClientCoreExtensions;

/// <summary>
/// Class providing support of a static constructor to write event main.
/// </summary>
[SupportedOSPlatform("windows")]
public static class AgentConfigExtension
{
    private const string EventSource = "DTP";

    /// <summary>
    /// Any exception thrown here is caught below and traced, so it never turns into a
    /// TypeInitializationException that would make every RunAgent call fail.
    /// </summary>
    static AgentConfigExtension()
    {
        try
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            //If the event source doesn't already exist, create it
            if (!EventLog.SourceExists(EventSource))
            {
                EventLog.CreateEventSource(EventSource, "Application");
            }
        }
        catch (Exception exception)
        {
            Trace.WriteLine($"Exception {exception.Message} in AgentConfigExtension");
        }
    }

    /// <summary>
    /// Catch all the unhandled exception in the current domain and write it to log.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
    {
        // ExceptionObject need not be an Exception; in that case the as-cast gives null and
        // nothing is logged.
        WriteToEventLog(args.ExceptionObject as Exception);
    }
    
    private static void WriteToEventLog(Exception? ex)
    {
        if (ex == null) return;
        try
        {
            var message = "Exception: " + ex.Message + "\nStackTrace:" + "\n" + ex.StackTrace;
            // A failure to write, such as a missing source, is only traced, so this handler never
            // throws.
            EventLog.WriteEntry(EventSource, message, EventLogEntryType.Error);
            Trace.WriteLine(message);
        }
        catch (Exception exception)
        {
            Trace.WriteLine($"Exception {exception.Message} in WriteToEventLog");
        }
    }

    public static void RunAgent(this IAgentConfig config, string[] args, bool registerForShutdown)
    {
        // The using declaration disposes the agent once Run returns or throws.
        using var agent = new Agent(config);
        if (args != null)
        {
            // The "args" value is set only for non-null input, so the overloads that pass null set
            // no value.
            agent.DynamicValueSet("args", args);
        }

        if (registerForShutdown)
        {
            agent.RegisterForShutdown();
        }

        agent.Run();
    }

    public static void RunAgent(this IAgentConfig config, string[] args)
    {
        config.RunAgent(args, false);
    }

    public static void RunAgent(this IAgentConfig config, bool registerForShutdown)
    {
        config.RunAgent(null, registerForShutdown);
    }

    public static void RunAgent(this IAgentConfig config)
    {
        config.RunAgent(null, false);
    }
}
