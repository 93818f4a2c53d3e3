/*
 * Names the states and triggers for a state machine built with the Stateless library; the class
 * defines no transitions itself. Both enums begin with None, so an unset State or Trigger reads as
 * None.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using Stateless;
    using System.Collections.Concurrent;

    internal static class StateMachine
    {
        public enum State
        {
            None,

            Initialized,

            WaitingForStart,

            WaitingForDelayedStart,

            CreateAndMonitorProcess,

            Running,

            FSMHalted,

            DeadProcess,

            ExtStopping,

            ExtStopped,

            StoppedNormally,
            Error,
            Unregistered,
        }

        public enum Trigger
        {
            None,

            StartProcess,

            WaitForStart,

            DelayedStart,

            ProcessStart,

            ProcessManaged,
            
            StopFSM,

            ProcessDied,

            ExtStart,

            ExtStop,

            NormalStop,

            Error,

            RegistrationKeyNotFound
        }
    }
}
