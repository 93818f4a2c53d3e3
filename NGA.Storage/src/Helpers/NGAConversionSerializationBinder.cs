using Microsoft;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;


namespace NGA.Storage.Helpers
{
    /// <summary>
    /// Serialization binder that maps legacy assembly names to their current names
    /// when a type cannot be resolved directly.
    /// </summary>
    internal class NGAConversionSerializationBinder : ISerializationBinder
    {
        /// <summary>
        /// The Dictionary of all namespace conversions.
        /// </summary>
        static Dictionary<string, string> _assemblyConverterDictionary = new Dictionary<string, string>
        {
            {"NGA.Manager.Interfaces", "Torritix.UCA.Manager.Interfaces"},
            {"NGA.NotificationPlugin", "Torritix.UCA.NotificationPlugin"},
            {"NGA.ConsolePreferencesHelperPlugin", "Torritix.UCA.ConsolePreferencesHelperPlugin" },
            {"NGA.ConsolePreferencesHelperPlugin.Interfaces", "Torritix.UCA.ConsolePreferencesHelperPlugin.Interfaces"},
            {"NGA.DiscoveryNotificationPlugin", "Torritix.UCA.DiscoveryNotificationPlugin"},
            {"NGA.InitializePreferencePlugin", "Torritix.UCA.InitializePreferencePlugin"},
            {"NGA.Manager.Common", "Torritix.UCA.Manager.Common"},
            {"NGA.PreferencesHelperPlugin", "Torritix.UCA.PreferencesHelperPlugin"},
            {"NGA.PreferencesHelperPlugin.Interfaces", "Torritix.UCA.PreferencesHelperPlugin.Interfaces"},
            {"NGA.PreferencesPlugin", "Torritix.UCA.PreferencesPlugin"}
        };

        /// <summary>
        /// When serializing we just pass the complete information that .NET gives us.
        /// </summary>
        /// <param name="serializedType"></param>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        public void BindToName(
            Type serializedType,
            out string assemblyName,
            out string typeName)
        {
            // Names are written unchanged; only reading maps legacy assembly names.
            typeName = serializedType.FullName;
            assemblyName = serializedType.Assembly.FullName;
        }

        /// <summary>
        /// Resolves the type by its name and assembly. If that fails and the assembly name
        /// is a known legacy name, the type is resolved with the converted assembly name.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <returns>The resolved type, or null if it cannot be found</returns>
        public Type BindToType(string assemblyName, string typeName)
        {
            // Newtonsoft calls this with the type and assembly parts split from $type; a type name
            // is always required.
            Requires.NotNullOrEmpty(typeName, nameof(typeName));

            string fullAssemblyName = string.Empty;
            if (!string.IsNullOrEmpty(assemblyName))
            {
                // Builds an assembly-qualified name, for example "A.B, NGA.PreferencesPlugin",
                // which Type.GetType can resolve.
                fullAssemblyName = typeName + ", " + assemblyName;
            }
            else
            {
                fullAssemblyName = typeName;
            }

            Type returnType = Type.GetType(fullAssemblyName);
            // The mapping is tried only after the stored name fails to resolve, so types still
            // present under their old assembly keep loading from it.
            if (returnType == null && !string.IsNullOrEmpty(assemblyName))
            {
                // Lookup is by exact, case-sensitive assembly name; a name carrying version or
                // culture text does not match any entry.
                if (_assemblyConverterDictionary.TryGetValue(assemblyName, out string assemblyNameConverted))
                {
                    if (!string.IsNullOrEmpty(assemblyNameConverted))
                    {
                        fullAssemblyName = typeName + ", " + assemblyNameConverted;
                    }

                    // An empty mapped name leaves fullAssemblyName unchanged, so this retries the
                    // same name.
                    returnType = Type.GetType(fullAssemblyName);
                }
            }

            // A null result makes Newtonsoft fail deserialization of that value.
            return returnType;
        }
    }
}
