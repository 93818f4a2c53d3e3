/*
 * Names one socket, core and thread. Run takes an Action, or takes a Func<T> and returns a T.
 */
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IProcessorAffinity
    {
        uint SocketId { get; }
        string CoreId { get; }
        uint ThreadId { get; }

        void Run(Action action);
        T Run<T>(Func<T> func);
    }
}
