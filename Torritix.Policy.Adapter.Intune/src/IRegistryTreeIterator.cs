namespace Torritix.Policy.Adapter.Intune
{
    using Torritix.Client.Framework.Common;
    using Microsoft.Win32;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an interface for iterating over a tree structure of registry values and converting it into a dictionary.
    /// </summary>
    public interface IRegistryTreeIterator
    {
        /// <summary>
        /// Converts a tree structure of registry values into a dictionary.
        /// </summary>
        /// <param name="regKey">The root RegistryKey of the tree.</param>
        /// <param name="log">Log interface class instance.</param>
        /// <returns>A dictionary containing the registry value names as keys and their corresponding values.</returns>
        public Dictionary<string, string> Convert(RegistryKey regKey, ILog? log);
    }
}
