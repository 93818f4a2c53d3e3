/*
 * Acts as an IObserver for one client app: each OnNext logs the client app, workflow and status at
 * debug level, then passes the event to the injected action provider; completion and error signals
 * do nothing.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// An object to be notified of state changes for a specific client app within the system.
    /// </summary>
    public class WorkflowObserver : IObserver<WorkflowStatusChangeEventArgs>
    {
        private readonly ClientAppId _clientAppId;
        private readonly IWorkflowObserverActionProvider<WorkflowStatusChangeEventArgs> _actionProvider;
        private readonly IDtpLog _log;

        public WorkflowObserver(ClientAppId clientAppId, IWorkflowObserverActionProvider<WorkflowStatusChangeEventArgs> actionProvider, IDtpLog log)
        {
            _clientAppId = clientAppId;
            _actionProvider = actionProvider;
            _log = log;
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(WorkflowStatusChangeEventArgs value)
        {
            // Exceptions from the log or action provider are logged as a warning instead of
            // rethrown, so a failing client callback cannot reach the code publishing the
            // notification.
            try
            {
                _log.Debug($"{nameof(WorkflowObserver)}: Notified {_clientAppId} of {value.WorkflowId} | {value.WorkflowStatus}...");
                _actionProvider.WorkflowStatusChanged(value);
            }
            catch (Exception ex)
            {
                _log.Warning($"An exception was thrown by a client callback: {ex}");
            }
        }
    }
}
