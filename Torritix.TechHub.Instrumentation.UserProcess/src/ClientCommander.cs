/*
 * Routes command requests raised by an IUserProcessHost to handlers registered by command name,
 * and returns each handler's result through that handler's own response method. HookHandler wraps
 * a typed CommandHandler in a pair of untyped delegates, stored by CommandName. The host's
 * HostCommandRequested event looks the pair up and runs it on a thread-pool task, so the code
 * raising the event does not wait for the handler. SetHost moves the event subscription to a new
 * host at any time.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Plugins.UserProcessProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torritix.TechHub.Instrumentation.UserProcess
{
    // It works like RPC between processes;
    // and resilient in some degree.
    internal class ClientCommander
    {
        private IUserProcessHost _host;
        /// <summary>
        /// Type-erased pair built by HookHandler; the casts back to the handler's command type live
        /// inside the lambdas.
        /// </summary>
        private record CommandDelegate(
            Func<BaseUserProcessCommand, object> CommandHandler,
            Action<Guid, object> ResponsePusher);
        private Dictionary<string, CommandDelegate> _commandDelegates = new Dictionary<string, CommandDelegate>();
        private ILog _log;

        public ClientCommander(IUserProcessHost host, ILog log)
        {
            _log = log;
            SetHost(host);
        }

        private void OnHostCommandRequested(object? sender, BaseUserProcessCommand? command)
        {
            if (command == null)
            {
                _log.Error($"received null command request from sub-agent");
                return;
            }

            Task.Run(() =>
            {
                CommandDelegate cd;
                // The dictionary is locked here and in HookHandler because lookups run on pool
                // threads while registration may still be happening.
                lock (_commandDelegates)
                {
                    if (!_commandDelegates.TryGetValue(command.Name, out cd!) || cd is null)
                    {
                        _log.Error($"the command handler for {command.Name} is not found");
                        return;
                    }
                }

                _log.Info($"executing command {command.Name}: request id = {command.RequestId}");
                // This runs on the thread pool, so an exception from a handler is logged here and
                // never reaches the host.
                try
                {
                    var result = cd.CommandHandler(command);

                    // When no response is requested, the handler's result is discarded.
                    if (command.IsResponseRequired)
                    {
                        cd.ResponsePusher(command.RequestId, result);
                    }
                }
                catch(Exception ex)
                {
                    _log.Error(ex, "failure in executing command " + command.Name);
                }
            });
        }

        public void HookHandler<T>(CommandHandler<T> handler)
            where T:BaseUserProcessCommand
        {
            lock (_commandDelegates)
            {
                var cd = new CommandDelegate(
                    CommandHandler: (cmd) => handler.ProcessCommand((T)cmd),
                    ResponsePusher: (id, result) => handler.PushResponse(id, result));
                // A second handler with the same CommandName is rejected rather than replacing the
                // first.
                if (!_commandDelegates.TryAdd(handler.CommandName, cd))
                {
                    throw new ArgumentException("CommandName");
                }
            }
        }

        public void SetHost(IUserProcessHost host)
        {
            if (_host != null)
            {
                try
                {
                    _host.HostCommandRequested -= OnHostCommandRequested;
                }
                catch (Exception)
                { 
                }
            }
            _host = host;
            _host.HostCommandRequested += OnHostCommandRequested;
        }
    }
}
