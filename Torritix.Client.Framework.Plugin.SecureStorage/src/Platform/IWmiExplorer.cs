using System;
using System.Collections.Generic;
using System.Management;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform
{
    /// <summary>
    /// Reads WMI objects and typed properties from one namespace and class.
    /// </summary>
    internal interface IWmiExplorer : IDisposable
    {
        string WmiNamespace { get; }

        string ComputerName { get; }

        /// <summary>
        /// Time allowed when connecting to WMI.
        /// </summary>
        TimeSpan ConnectTimeSpan { get; set; }

        IEnumerable<ManagementBaseObject> Collection { get; }

        string ClassName { get; }

        int ObjectCount { get; }

        /// <summary>
        /// Calls a method and return the value as the raw ManagementBaseObject. Use CallBooleanMethod if the method returns a boolean value
        /// </summary>
        /// <param name="managementObject">The WMI instance object against which to call the method</param>
        /// <param name="methodName">The name of the method to call</param>
        /// <returns>The result of the call as a ManagementBaseObject</returns>
        ManagementBaseObject CallMethod(ManagementObject managementObject, string methodName);
        /// <summary>
        /// Use for WMI methods whose result is a boolean.
        /// </summary>
        bool CallBooleanMethod(ManagementObject managementObject, string methodName);

        bool ContainsKey(ManagementBaseObject managementObject, string propertyName);
        bool GetBool(ManagementBaseObject managementObject, string propertyName);
        DateTime GetDateTime(ManagementBaseObject managementObject, string propertyName);
        string GetProp(string wmiNamespace, string className, string propertyName);
        string GetProp(ManagementBaseObject managementObject, string propertyName);
        /// <summary>
        /// The numeric getters return errorValue, 0 by default, when a value cannot be read.
        /// </summary>
        UInt16 GetUInt16(ManagementBaseObject managementObject, string propertyName, UInt16 errorValue = 0);
        UInt32 GetUInt32(ManagementBaseObject managementObject, string propertyName, UInt32 errorValue = 0);
        UInt64 GetUInt64(ManagementBaseObject managementObject, string propertyName, UInt64 errorValue = 0);

        /// <summary>
        /// Returns the number of objects found; errors are thrown only when throwExceptions is
        /// true.
        /// </summary>
        int ConnectAndQueryObjects(string wmiNamespace, string className, bool throwExceptions = false);
    }
}
