using System.Collections.Immutable;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;
using Torritix.UnifiedAgent.SubAgentControl.Manager;
using ExecutionContext = Torritix.UnifiedAgent.SubAgentControl.Manager.ExecutionContext;

namespace Torritix.Tests.Remote;

public class SubAgentControlTests
{
    [Fact]
    public void ARegistrationManagedBothAsSystemAndPerUserIsRefused()
    {
        var id = Guid.NewGuid();
        var log = new Log(new LogFile(Path.Combine(Path.GetTempPath(), "sacm-" + Guid.NewGuid()), "tests", LogFile.RolloverScheme.UniqueFile), "SaCM");
        var management = new Management();
        using var system = new SubAgentLifecycleManagement(management, new Registration(id, ExecutionContext.LocalSystem), 0, log, null);
        using var user = new SubAgentLifecycleManagement(management, new Registration(id, ExecutionContext.CurrentUser), 1, log, null);

        Assert.Same(system, ImmutableList.Create(system).FindSubAgentByGuid(id));
        Assert.Throws<MultipleSubAgentLifeCycleManagementException>(() => ImmutableList.Create(system, user).FindSubAgentByGuid(id));
        Assert.Throws<MultipleSubAgentLifeCycleManagementException>(() => ImmutableList.Create(system, system).FindSubAgentByGuid(id));
    }

    [Fact]
    public void AnAdoptedProcessThatExitsBeforeItIsManagedIsHandledAsDead()
    {
        var log = new Log(new LogFile(Path.Combine(Path.GetTempPath(), "sacm-" + Guid.NewGuid()), "tests", LogFile.RolloverScheme.UniqueFile), "SaCM");
        using var salm = new SubAgentLifecycleManagement(new Management(), new Registration(Guid.NewGuid(), ExecutionContext.LocalSystem), new ExitingProcess(), log);

        salm.Start();

        SpinWait.SpinUntil(() => salm.CurrentState == StateMachine.State.Error, 5000);
        Assert.Equal(StateMachine.State.Error, salm.CurrentState);
    }

    /// <summary>
    /// A running process that exits as soon as its exit handler is attached, with exit code 1.
    /// </summary>
    private sealed class ExitingProcess : IProcessWrapper
    {
        private bool _exited;

        public int Id => 4242;

        public int SessionId => 0;

        public bool HasExited => _exited;

        public int ExitCode => 1;

        public event EventHandler Exited
        {
            add
            {
                _exited = true;
                value(this, EventArgs.Empty);
            }
            remove { }
        }

        public bool Start() => false;

        public void Kill() => _exited = true;

        public bool WaitForExit(int milliseconds) => _exited;

        public string GetProcessName(CancellationToken cancellationToken, ILog log) => null;
    }

    private sealed class Registration(Guid registrationId, ExecutionContext executionContext) : ISubAgentRegistrationInfo
    {
        public Guid RegistrationId => registrationId;

        public ExecutionContext ExecutionContext => executionContext;

        public string ExecutablePath => "/opt/agent/agent";

        public StartupType StartupType => StartupType.Auto;

        public StartupGroup StartupGroup => StartupGroup.StandardAgent;

        public RecoveryAction RecoveryAction => RecoveryAction.NoAction;

        public int MaxRecoveryAttempts => 0;

        public AllowedApiCommands AllowedApiCommands => AllowedApiCommands.AllowedAll;

        public int DelayStartTimeInSeconds => 0;

        public string RegistrationKey => $@"SOFTWARE\Tests\AgentRegistration\{RegistrationId}";

        public bool Equals(ISubAgentRegistrationInfo other) => other?.RegistrationId == RegistrationId;
    }

    private sealed class Management : ISubAgentManagement
    {
        public int CurrentActiveUserSessionId => 1;

        public int ActiveUserSessionCount => 1;

        public CertificateStoreSettings CertificateStoreSettings => null;

        public IRegistryWrapper RegistryWrapper => null;

        public void RequestSubAgentStop(SubAgentLifecycleManagement requestingSubAgent)
        {
        }

        public void SubAgentStarted(SubAgentLifecycleManagement startedSubAgent)
        {
        }

        public void SubAgentStopped(SubAgentLifecycleManagement stoppedAgent)
        {
        }

        public ISubAgentRegistrationInfo UpdateRegistration(SubAgentLifecycleManagement updateRequestingAgent) => null;
    }
}
