/*
 * Common base for transmitters. The constructor creates one log for the given id and wraps it
 * twice, as a DebugEx helper and as a PrivilegedLog. Derived classes implement Initialize and
 * TransmitDataAsync, and they get start and stop hooks that a plugin wrapper calls.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

public abstract class BaseTransmitter : ITransmitter
{
    public abstract Transmitter TransmitterSupport {  get; }
    protected readonly DebugEx DebugEx;
    private readonly PrivilegedLog _privilegedLog;
    private readonly IDtpLog _realLog;
    /// <summary>
    /// Chosen on every access: the raw log when the current user is the system account, otherwise
    /// the privileged wrapper around that same log.
    /// </summary>
    protected IDtpLog _log => (UserImpersonator.GetCurrentUser().IsSystem) ? _realLog : _privilegedLog;

    protected BaseTransmitter(string logId)
    {
        _realLog = DtpLog.Create(logId);
        DebugEx = new DebugEx(_realLog);
        _privilegedLog = new PrivilegedLog(_realLog);
    }

    public abstract void Initialize(SystemEnvelope envelope, NetworkSettings networkSettings);

    public abstract Task<ITransmissionResultAction> TransmitDataAsync(TransmissionDataUnit<TransmissionData> dataUnit, System.Threading.CancellationToken ct);

    protected (string CommodityName, string CommodityVersion) GetTransmissionInfo()
    {
        var agentConfig = AgentInstance.Current.AgentConfig;
        return (agentConfig.ProductName, agentConfig.ProductVersion);
    }

    protected virtual void OnPluginStart()
    {

    }

    protected virtual void OnPluginStop()
    {
        // Overrides that skip this base call leave the privileged log running.
        _privilegedLog?.Stop();
    }
}
