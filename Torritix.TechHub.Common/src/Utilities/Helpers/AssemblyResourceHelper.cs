/*
 * Finds an embedded manifest resource by the end of its name and opens it as a stream, either in a
 * given assembly or, through the one-argument overload, in the assembly that holds this class.
 */
using System.Reflection;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.Utilities.Helpers;

/// <summary>
/// A helper to helping to get embedded file from giving assembly
/// </summary>
public class AssemblyResourceHelper : IAssemblyResourceHelper
{
    public Stream GetStream(Assembly assembly, string resourceName)
    {
        ArgumentNullException.ThrowIfNull(assembly, nameof(assembly));
        ArgumentNullException.ThrowIfNull(resourceName, nameof(resourceName));

        // Match is by suffix, so "Data.config.json" is found by "config.json"; if more than one
        // resource name ends with the given text, SingleOrDefault throws
        // InvalidOperationException.
        var findName = assembly.GetManifestResourceNames().SingleOrDefault(s => s.EndsWith(resourceName));

        if (findName is null)
        {
            throw new DtpException($"Missing embedded {resourceName} file.");
        }

        return assembly.GetManifestResourceStream(findName);
    }

    public Stream GetStream(string resourceName)
    {
        ArgumentNullException.ThrowIfNull(resourceName, nameof(resourceName));
        return GetStream(Assembly.GetExecutingAssembly(), resourceName);
    }
}
