namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Common.Exceptions;
    using Torritix.Client.Framework.Security;
    using Torritix.Client.Framework.Security.Interfaces;
    using Torritix.UnifiedAgent.Common;
    using Torritix.UnifiedAgent.RemotePlugin.Interfaces;
    using Microsoft;

    /// <summary>
    ///   Provides methods for getting details of a sub agent process.
    /// </summary>
    internal static class SubAgentProcess
    {
        /// <summary>
        ///   The id of the session zero.
        /// </summary>
        private const int Session_0 = 0;

        /// <summary>
        ///   Creates an instance of <see cref="IProcessWrapper" /> using the given sub agent executable path.
        /// </summary>
        /// <param name="executablePath"> Full path to the executable file. </param>
        /// <param name="targetSession"> The ID of the target session. </param>
        /// <param name="log"> The _log. </param>
        /// <returns>An instance of <see cref="ProcessWrapper" /> created using the given sub agent executable</returns>
        public static IProcessWrapper CreateProcess(string executablePath, int targetSession, ILog log)
        {
            // Requires throws ArgumentException for a null or empty path before any file or
            // process work is done.
            Requires.NotNullOrEmpty(executablePath, nameof(executablePath));
            // Any negative session ID is rejected here; zero and above are accepted, and zero is
            // the only value treated specially below.
            Verify.Operation(targetSession >= 0, $"Invalid {targetSession} value.");

            // The redirection check runs only when the file exists, so a missing file reaches
            // Process creation unchecked and fails later, when the process is started.
            if (File.Exists(executablePath))
            {
                PathRedirectionReturn redirectionResult = PathHelper.CheckPathRedirection(
                    executablePath,
                    null,
                    RedirectionCheckOption.RepearsialRedirectionCheck);

                // Any return code other than NoError blocks creation, so the process is never
                // built on a path that redirects anywhere along its components.
                if (redirectionResult != PathRedirectionReturn.NoError)
                {
                    throw new RedirectionDetectionException(
                        $"Could not create process from file path {executablePath}. Redirection detected " +
                        $"along the path. Received the following return code: {redirectionResult}");
                }
            }

            // UseShellExecute must stay false so FileName is run directly as an executable.
            // EnableRaisingEvents lets the wrapper get the Exited event.
            Process baseProcess = new Process { StartInfo = { UseShellExecute = false, FileName = executablePath }, EnableRaisingEvents = true };
            log.Trace("Create Process - " + executablePath);
            // The wrapper flag is true for every session except session zero. For example, target
            // session 2 gives true and target session 0 gives false.
            return new ProcessWrapper(baseProcess, new ProcessModuleWrapperFactory(), targetSession != Session_0, log);
        }

       /// <summary>
        ///   Finds an existing instance of <see cref="IProcessWrapper" /> wrapping the process identified by the given executable path.
        /// </summary>
        /// <param name="executablePath">The full path to the sub agent executable file.</param>
        /// <param name="log">
        ///   An intance of <see cref="ILog" /> representing a log sink. If this parameter is <see langword="null" />, no logging is
        ///   performed.
        /// </param>
        /// <returns>An instance of <see cref="IProcessWrapper" />, if found; <see langword="null" /> otherwise.</returns>
        public static IProcessWrapper FindExistingProcess(string executablePath, ILog log)
        {
            Requires.NotNullOrEmpty(executablePath, nameof(executablePath));
            Requires.NotNull(log, nameof(log));

            // The value -1 matches no real session. It stays -1 only if reading the current
            // session throws, which is caught below.
            int sacmSessionId = -1;
            IProcessWrapper result = default;

            try
            {
                sacmSessionId = Process.GetCurrentProcess().SessionId;

                log.Trace($"ManageExistingProcess - SaCM - Session Id - {sacmSessionId}");

                // Gets all processes by search for the executable path.
                IList<IProcessWrapper> allProcesses = GetProcessesByPath(executablePath, log);

                // Zero matches leave the result null, and this is not an error.
                if (allProcesses.Count == 0)
                {
                    log.Trace($"ManageExistingProcess - No process with path {executablePath} found.");
                }
                else if (allProcesses.Count == 1)
                { 
                        // A single match is returned whatever its session, so the session rules
                        // below apply only when there are duplicates.
                        log.Info($"ManageExistingProcess - Found executable \"{executablePath}\" already running as process Id: {allProcesses[0].Id}");
                        result = allProcesses[0];
                }
                else
                {
                    // With several matches, a unique session-zero copy wins over a unique copy in
                    // this process's session. For example, sessions {0, 1, 1} pick the
                    // session-zero copy, and sessions {0, 0, 1} pick the copy in session 1 if this
                    // process runs in session 1.
                    int sessionZeroCount = allProcesses.Count(p => p.SessionId == Session_0);
                    int sacmSessionCount = allProcesses.Count(p => p.SessionId == sacmSessionId);

                    if (sessionZeroCount == 1)
                    {
                        result = allProcesses.Single(p => p.SessionId == Session_0);
                        log.Info($"ManageExistingProcess - Found executable \"{executablePath}\" already running in session zero as process Id: {result.Id}");
                    }
                    else if (sacmSessionCount == 1)
                    {
                        result = allProcesses.Single(p => p.SessionId == sacmSessionId);
                        log.Info($"ManageExistingProcess - Found executable \"{executablePath}\" already running in the Unified Agent's session Id as process Id: {result.Id}");
                    }
                    else
                    {
                        // When no unique copy exists in either session, none is chosen. The
                        // InvalidOperationException is not caught here and reaches the caller.
                        log.Warning("ManageExistingProcess - Too many instances of executable \"" + executablePath + "\" already running. Cannot choose one over the others. Ignoring all...");
                        throw new InvalidOperationException("Too many instances of executable \"" + executablePath + "\" already running.");
                    }
                }
            }
            catch (NotSupportedException ex)
            {
                // The process is running on a remote computer.
                log?.Error(ex, "Trying to access properties of process that is running on a remote computer");
            }
            catch (Win32Exception ex)
            {
                // A 32-bit process is trying to access the modules of a 64-bit process
                log?.Error(ex, "A 32-bit process is trying to access the modules of a 64-bit process");
            }

            // The result is null when nothing matched or when one of the caught exceptions
            // interrupted the search.
            return result ?? null;
        }

       /// <summary>
        ///   Finds an existing instance of <see cref="IProcessWrapper" /> wrapping the process identified by the given executable path.
        /// </summary>
        /// <param name="executablePath">The full path to the sub agent executable file.</param>
        /// <param name="log">
        ///   An intance of <see cref="ILog" /> representing a log sink. If this parameter is <see langword="null" />, no logging is
        ///   performed.
        /// </param>
        /// <returns>A list of  <see cref="IProcessWrapper" />, if found; <see langword="null" /> otherwise.</returns>
        public static IList<IProcessWrapper> FindAllExistingProcess(string executablePath, ProcessSearchOptions searchOptions, ILog log)
        {
            Requires.NotNullOrEmpty(executablePath, nameof(executablePath));
            Requires.NotNull(log, nameof(log));

            // The value stays null if an exception is caught, so callers must tell null (search
            // failed) apart from an empty list (nothing matched).
            IList<IProcessWrapper> processes = null;

            try
            {
                IList<IProcessWrapper> allProcesses = GetProcessesByPath(executablePath, log);

                string functionName = nameof(FindAllExistingProcess);
                log.Trace($"{functionName} - SaCM - Path: {executablePath}, Total process count: {allProcesses.Count}, with search options: {searchOptions}");

                switch (searchOptions)
                {
                    case ProcessSearchOptions.CurrentUserSession:
                        // The session is read on every call, so the filter follows whichever user
                        // session is active at the time of the call.
                        int currentSessionId = (int)Platform.Instance.GetActiveUserSessionId();

                        log.Trace($"{functionName} - SaCM - Current User Session Id = {currentSessionId}");

                        processes = allProcesses.Where(p => p.SessionId == currentSessionId).ToList();

                        break;

                    case ProcessSearchOptions.Session0:

                        processes = allProcesses.Where(p => p.SessionId == Session_0).ToList();
                        break;

                    case ProcessSearchOptions.NonSession0: 

                        processes = allProcesses.Where(p => p.SessionId != Session_0).ToList();
                        break;

                    // Any option not listed returns every match for the path, with no session
                    // filter.
                    default:

                        processes = allProcesses; 
                        break;
                }
            }
            catch (NotSupportedException ex)
            {
                // The process is running on a remote computer.
                log.Error(ex, "Trying to access properties of process that is running on a remote computer");
            }
            catch (Win32Exception ex)
            {
                // A 32-bit process is trying to access the modules of a 64-bit process
                log.Error(ex, "A 32-bit process is trying to access the modules of a 64-bit process");
            }
            catch (Exception ex)
            {
                // Every other exception is swallowed here too, so this method never throws after
                // the argument checks.
                log.Error(ex, "A 32-bit process is trying to access the modules of a 64-bit process");
            }

            log.Trace($"{nameof(FindAllExistingProcess)} - SaCM - Path: {executablePath}, Filtered process count: {processes?.Count ?? 0}, Based on: {searchOptions}");

            return processes;
        }

       /// <summary>
        /// Get all processes by path.
        /// </summary>
        /// <param name="executablePath">Executable path.</param>
        /// <param name="log">Log.</param>
        /// <returns></returns>
        private static IList<IProcessWrapper> GetProcessesByPath(string executablePath, ILog log)
        {
            // Matching by name alone is not enough, because different executables can share a file
            // name; each candidate's full path is compared below.
            IList<IProcessWrapper> targetProcesses = new List<IProcessWrapper>();

            // GetProcessesByName expects the name without its extension. For example,
            // "C:\A\agent.exe" searches for "agent". Wrappers are built with the flag false,
            // whatever session the process is in.
            foreach (ProcessWrapper process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(executablePath))
               .Select(p => new ProcessWrapper(p, new ProcessModuleWrapperFactory(), false, log)))
            {
                string processName = process.GetProcessName(CancellationToken.None, log);

                // An empty name, for example from a process that could not be read, is skipped.
                // Paths are normalized and compared without regard to case, so "c:\a\AGENT.EXE"
                // matches "C:\A\agent.exe".
                if (!string.IsNullOrEmpty(processName) && Path.GetFullPath(processName).Equals(Path.GetFullPath(executablePath), StringComparison.InvariantCultureIgnoreCase))
                {
                    targetProcesses.Add(process);
                }
            }

            return targetProcesses;
        }
    }
}
