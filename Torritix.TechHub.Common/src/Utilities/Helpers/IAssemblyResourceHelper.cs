using System.Reflection;

namespace Torritix.TechHub.Common.Utilities.Helpers;

/// <summary>
/// Opens resource streams. The resource may be embedded in an assembly or be a file dropped in the
/// install directory.
/// </summary>
public interface IAssemblyResourceHelper
{
    /// <summary>
    /// Provide a stream object to an embedded resource file from the executing assembly.
    /// </summary>
    /// <param name="assembly">assembly that has the resource.</param>
    /// <param name="resourceName">resource name that has either been built in or dropped in the install directory.</param>
    Stream GetStream(Assembly assembly, string resourceName);

    /// <summary>
    /// Provide a stream object to an embedded resource file from the executing assembly.
    /// </summary>
    /// <param name="resourceName">resource name that has either been built in or dropped in the install directory.</param>
    Stream GetStream(string resourceName);
}
