using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Infrastructure;

/// <summary>
/// Holds the policy that the request checks read.
/// </summary>
public interface IProAIStudioPolicyManager
{
    IProAIStudioPolicy Current { get; }

    bool IsLocalhostOnly { get; set; }

    bool IsPluginBasedServer { get; set; }

    void Update(IProAIStudioPolicy newPolicy);
}
