using System.Security.AccessControl;
using Torritix.Client.Framework.Common;

namespace Torritix.Policy.Adapter.RemotePolicy;

/// <summary>
/// Interface for building the security descriptor for the cache folder.
/// </summary>
public interface ICacheFolderSecurityBuilder
{
    /// <summary>
    /// Builds the directory security.
    /// </summary>
    /// <param name="runningMode">Gets the running mode of the application.</param>
    /// <returns>returns the DirectorySecurity object.</returns>
    DirectorySecurity Build(RunningMode runningMode);
}
