/*
 * Sends commands through a caller-supplied delegate. For commands that need a reply, it blocks the
 * caller until PutResponse delivers a value for the same request id or the wait times out. Pending
 * replies live in a dictionary keyed by request id and guarded by locking on the dictionary
 * itself; each holds a semaphore that PutResponse releases. Every finished wait removes its own
 * entry and any entry whose due time has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.UserProcessProxy
{
    internal class HostCommander
    {
        private static readonly TimeSpan MaxCommandWaitLength = TimeSpan.FromSeconds(5);

        private class Response
        {
            public DateTime DueTime;
            public object ReturnValue;
            /// <summary>
            /// Starts at zero with a maximum of one, so the waiting caller blocks until PutResponse
            /// releases it once.
            /// </summary>
            public SemaphoreSlim Sync = new SemaphoreSlim(0, 1);
        }

        private Dictionary<Guid, Response> _commandRequestResponses = new();

        private IDtpLog _log;

        private Func<BaseUserProcessCommand, bool> _commandSender;

        public HostCommander(Func<BaseUserProcessCommand, bool> commandSender, IDtpLog log)
        {
            _commandSender = commandSender;
            _log = log;
        }

        public void ProceedCommand(BaseUserProcessCommand cmdRequest, TimeSpan waitTime = default(TimeSpan), CancellationToken ct = default(CancellationToken))
        {
            // Discards the result; a response-required command still waits and can still time out.
            ProceedCommand<object>(cmdRequest, waitTime, ct);
        }

        public TResp ProceedCommand<TResp>(BaseUserProcessCommand cmdRequest, TimeSpan waitTime = default(TimeSpan), CancellationToken ct = default(CancellationToken))
            where TResp : class
        {
            cmdRequest.RequestId = Guid.NewGuid();
            _log.Info($"{nameof(HostCommander)}: proceed command '{cmdRequest.Name}', request id: {cmdRequest.RequestId}");

            // With the default zero waitTime the due time is now and the wait below returns at
            // once, so the reply must already have arrived.
            var dueTime = DateTime.Now + waitTime;
            var rsp = new Response() { DueTime = dueTime };

            // The response slot is registered before the command is sent, so a quick reply finds it.
            if (cmdRequest.IsResponseRequired)
            {
                lock(_commandRequestResponses)
                {
                    _commandRequestResponses.Add(cmdRequest.RequestId, rsp);
                }
            }

            if (!_commandSender(cmdRequest))
            {
                if (cmdRequest.IsResponseRequired)
                {
                    lock (_commandRequestResponses)
                    {
                        _commandRequestResponses.Remove(cmdRequest.RequestId);
                    }
                }
                throw new InvalidOperationException("unable to send out command");
            }

            if (!cmdRequest.IsResponseRequired)
                return default(TResp);

            try
            {
                // Cancelling ct throws OperationCanceledException instead; the finally block still
                // removes the entry.
                if (rsp.Sync.Wait(waitTime, ct))
                {
                    _log.Trace($"{nameof(HostCommander)}: command request '{cmdRequest.RequestId}' got response before timeout");
                    // A value of another type comes back as null.
                    return rsp.ReturnValue as TResp;
                }
                else
                    throw new TimeoutException();
            }
            finally
            {
                lock (_commandRequestResponses)
                {
                    _commandRequestResponses.Remove(cmdRequest.RequestId);

                    // clean unused request registration
                    var now = DateTime.Now;
                    // Example: an entry registered with a 5-second wait is removed by any cleanup
                    // that runs 5 seconds or more after registration.
                    _commandRequestResponses
                        .Where (i => now >= i.Value.DueTime)
                        .Select(i => i.Key)
                        .ToList()
                        .ForEach(id => _commandRequestResponses.Remove(id));
                }
            }
        }

        public void PutResponse(Guid requestId, object value)
        {
            _log.Info($"{nameof(HostCommander)}: the response for request {requestId} is received");

            lock (_commandRequestResponses)
            {
                // A missing id means the waiter already finished and removed its entry, so a late
                // reply is dropped.
                if (!_commandRequestResponses.TryGetValue(requestId, out var waitObj))
                {
                    _log.Error($"the request {requestId} has expired but received its response");
                    return;
                }

                waitObj.ReturnValue = value;
                waitObj.Sync.Release();
            }
        }
    }
}
