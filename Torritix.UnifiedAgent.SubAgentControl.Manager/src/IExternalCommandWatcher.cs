/*
 * Contract for a disposable, observable watcher that raises events for external commands and for
 * deletion of a registration, and has a Start method.
 */
using Microsoft;

namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;

#nullable enable
    internal interface IExternalCommandWatcher : IDisposableObservable
    {

        event EventHandler<ExternalCommand>? ExternalCommandReceived;

        event EventHandler? RegistrationDeleted;

        void Start();
    }
}
