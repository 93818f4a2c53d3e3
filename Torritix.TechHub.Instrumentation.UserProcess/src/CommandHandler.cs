/*
 * Contract for the handler of one command type: ClientCommander dispatches by CommandName, calls
 * ProcessCommand, then passes its result to PushResponse.
 */
using Torritix.TechHub.Plugins.UserProcessProxy;
using System;

namespace Torritix.TechHub.Instrumentation.UserProcess
{
    internal interface CommandHandler<T>
        where T: BaseUserProcessCommand
    {
        public string CommandName { get; }
        object? ProcessCommand(T command);

        void PushResponse(Guid requestId, object? result);
    }
}
