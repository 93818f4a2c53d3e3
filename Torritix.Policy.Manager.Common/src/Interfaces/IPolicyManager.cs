using Microsoft.Extensions.Configuration;
using Torritix.Client.Framework.Common;

namespace Torritix.Policy.Manager.Interfaces
{
    /// <summary>
    /// The policy manager as its readers find it: the merged policy of every adapter, readable once the
    /// manager's condition is running.
    /// </summary>
    public interface IPolicyManager : IFrameworkPluginConditionNotification
    {
        IConfiguration Configuration { get; }
    }
}
