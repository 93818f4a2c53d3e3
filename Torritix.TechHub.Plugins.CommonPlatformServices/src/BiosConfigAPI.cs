/*
 * Reads and writes firmware settings through WMI classes in the root\dcim\sysman\biosattributes
 * namespace. Attribute lookups query the enumeration, integer and string attribute classes in that
 * order and build the matching IBiosAttribute from the first hit's properties. A write first looks
 * up the attribute again to validate the value. It then calls SetAttribute on the first
 * BIOSAttributeInterface instance and checks the returned status. Each query and each write is
 * issued while holding _wmiLock, so they do not overlap across threads on the same instance.
 */
using System.Management;
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

[SupportedOSPlatform("windows")]
public class BiosConfigAPI : IBiosConfigAPI
{
    #region Constants

    private const string BiosAttributesNamespace = @"root\dcim\sysman\biosattributes";
    private const string SystemClassPath = @"Win32_ComputerSystem";
    private const string CollectionClassPath = @"CollectionAttribute";
    private const string EnumerationClassPath = @"EnumerationAttribute";
    private const string IntegerClassPath = @"IntegerAttribute";
    private const string StringClassPath = @"StringAttribute";
    private const string InterfaceClassPath = @"BIOSAttributeInterface";

    #endregion

    /// <summary>
    /// Each query selects only AttributeName, and the three result sets are joined with Union.
    /// Union also drops entries that default equality treats as equal, and keeps enumeration,
    /// integer, string order.
    /// </summary>
    public List<string> GetBiosAttributeNames()
    {
        using (var enumerationHelper = DoManagementQuery("SELECT AttributeName FROM EnumerationAttribute"))
        using (var integerHelper = DoManagementQuery("SELECT AttributeName FROM IntegerAttribute"))
        using (var stringHelper = DoManagementQuery("SELECT AttributeName FROM StringAttribute"))
        {
            var allAttributes = new List<ManagementObject>().Union(enumerationHelper).Union(integerHelper)
            .Union(stringHelper);

            var toReturn = new List<string>();
            foreach (var attributeName in allAttributes)
            {
                // ToString is called without a null check, so an instance that lacks AttributeName
                // throws here.
                toReturn.Add(attributeName["AttributeName"].ToString());
            }
            return toReturn;
        }
    }

    /// <summary>
    /// Classes are tried in a fixed order, each with its own query, and the first class that
    /// contains the name wins. A name present in both the enumeration and integer classes therefore
    /// resolves to the enumeration form, and null means no class has it.
    /// </summary>
    public IBiosAttribute? GetBiosAttribute(string attributeName)
    {
        if (GetEnumerationAttribute(attributeName, out var ea))
        {
            return ea;
        }

        if (GetIntegerAttribute(attributeName, out var ia))
        {
            return ia;
        }

        if (GetStringAttribute(attributeName, out var sa))
        {
            return sa;
        }

        return null;
    }

    public void SetBiosAttribute(string attributeName, object value)
    {
        // An unknown name makes the null-conditional yield null, which is not true, so it is
        // rejected with the same message as an invalid value. This check runs before the lock is
        // taken.
        if (GetBiosAttribute(attributeName)?.Validate(value) != true)
        {
            throw new DtpException("Proposed value is invalid");
        }

        lock (_wmiLock)
        {
            try
            {
                // If no interface instance exists, First throws InvalidOperationException, which
                // is not a ManagementException and so passes through unwrapped.
                using (var instances = new SmarterWmiHelper(BiosAttributesNamespace,InterfaceClassPath).Get())
                {
                    var iface = instances.First();
                    using (var methodParms = iface.GetMethodParameters("SetAttribute"))
                    {
                        methodParms["SecType"] = 0;
                        methodParms["SecHndCount"] = 0;
                        methodParms["SecHandle"] = null;
                        methodParms["AttributeName"] = attributeName;
                        // The value is always sent as text, so an integer 5 is passed as "5".
                        methodParms["AttributeValue"] = value.ToString();
                        // The returned status is read before the output object is disposed; a
                        // non-zero status means the firmware did not apply the value.
                        using (var result = iface.InvokeMethod("SetAttribute", methodParms, null))
                        {
                            var status = result?.Properties.Cast<PropertyData>()
                                .FirstOrDefault(p => p.Name == "Status" || p.Name == "ReturnValue")?.Value;
                            if (status != null && Convert.ToUInt32(status) != 0)
                            {
                                throw new DtpException($"SetAttribute failed with status {status}");
                            }
                        }
                    }
                }
            }
            catch (ManagementException mex)
            {
                // Only ManagementException is wrapped, so the DtpException thrown for a non-zero
                // status passes through unchanged.
                throw new DtpException("WMI exception encountered", mex);
            }
        }
    }

    #region Private methods

    /// <summary>
    /// The filtered query must return at least one row even when mObj is supplied, and a supplied
    /// mObj is then read instead of the first row. The attribute output stays null whenever false
    /// is returned.
    /// </summary>
    private bool GetEnumerationAttribute(string attributeName, out EnumerationAttribute attribute,
    ManagementObject? mObj = null)
{
attribute = null;
using (var coll = DoManagementQuery($"SELECT * FROM {EnumerationClassPath} WHERE AttributeName='{EscapeWqlString(attributeName)}'"))
{
    if (coll?.Any() != true)
    {
        return false;
    }

    if (mObj == null)
    {
        mObj = coll?.First();
    }
    if (mObj == null)
    {
        return false;
    }

    // AttributeName is the only property read without a null guard. ValueModifiers and
    // PossibleValue become null lists when WMI does not return string arrays.
    var name = mObj["AttributeName"].ToString();
    var displayName = mObj["DisplayName"]?.ToString();
    var attributeModifier = mObj["Modifiers"]?.ToString();
    var valueModifierArray = mObj["ValueModifiers"] as string[];
    var valueModifiers = valueModifierArray?.ToList();
    var readOnly = ConvertAttributeToBoolean(mObj["ReadOnly"]);
    var helpString = GetAttributeHelpString(mObj["AttributeName"].ToString()!);
    var defaultValue = mObj["DefaultValue"]?.ToString();
    var currentValue = mObj["CurrentValue"]?.ToString();
    var possibleValueArray = mObj["PossibleValue"] as string [];
    var possibleValues = possibleValueArray?.ToList();
    attribute = new EnumerationAttribute(name!,displayName,attributeModifier,valueModifiers,readOnly,helpString,defaultValue,currentValue,possibleValues,mObj["InstanceName"]?.ToString());
    return true;
}
}

    /// <summary>
    /// Follows the same lookup pattern as the enumeration reader. A missing or non-numeric
    /// MinLength or MaxLength throws out of GetBiosAttribute instead of returning false.
    /// </summary>
    private bool GetStringAttribute(string attributeName, out StringAttribute attribute,
    ManagementObject? mObj = null)
{
attribute = null;
using (var coll = DoManagementQuery($"SELECT * FROM {StringClassPath} WHERE AttributeName='{EscapeWqlString(attributeName)}'"))
{
    if (coll?.Any() != true)
    {
        return false;
    }

    if (mObj == null)
    {
        mObj = coll?.First();
    }
    if (mObj == null)
    {
        return false;
    }

    attribute = new StringAttribute(mObj["AttributeName"].ToString()!, mObj["DisplayName"]?.ToString(),
        mObj["Modifiers"]?.ToString(),
        ConvertAttributeToBoolean(mObj["ReadOnly"]), GetAttributeHelpString(mObj["AttributeName"].ToString()!),
        mObj["DefaultValue"]?.ToString(),
        mObj["CurrentValue"]?.ToString(), int.Parse(mObj["MinLength"].ToString()),
        int.Parse(mObj["MaxLength"].ToString()));
    return true;
}
}

    /// <summary>
    /// DefaultValue, CurrentValue, LowerBound, UpperBound and ScalarIncrement all go through
    /// int.Parse. A null property therefore throws, as does a value beyond int range such as
    /// 4294967295.
    /// </summary>
    private bool GetIntegerAttribute(string attributeName, out IntegerAttribute attribute,
    ManagementObject? mObj = null)
{
attribute = null;
using (var coll = DoManagementQuery($"SELECT * FROM {IntegerClassPath} WHERE AttributeName='{EscapeWqlString(attributeName)}'"))
{
    if (coll?.Any() != true)
    {
        return false;
    }

    if (mObj == null)
    {
        mObj = coll?.First();
    }
    if (mObj == null)
    {
        return false;
    }

    attribute = new IntegerAttribute(mObj["AttributeName"].ToString()!, mObj["DisplayName"]?.ToString(),
            mObj["Modifiers"]?.ToString(),
            ConvertAttributeToBoolean(mObj["ReadOnly"]), GetAttributeHelpString(mObj["AttributeName"].ToString()!),
            int.Parse(mObj["DefaultValue"]?.ToString()!),
            int.Parse(mObj["CurrentValue"]?.ToString()!), int.Parse(mObj["LowerBound"]?.ToString()!),
            int.Parse(mObj["UpperBound"]?.ToString()!), int.Parse(mObj["ScalarIncrement"]?.ToString()!));
    return true;
}
}

    /// <summary>
    /// Performs a management query around the requested query and returns the result as a <see cref="IEnumerable{T}"/>.
    /// </summary>
    /// <param name="query">Query text used to build the <see cref="SelectQuery"/>.</param>
    /// <returns><see cref="IEnumerable{T}"/> representation of the query.</returns>
    private DisposableEnumerable<ManagementObject>? DoManagementQuery(string query)
    {
        // The lock covers creating the searcher and running Get. The returned wrapper is
        // enumerated lazily through OfType and disposed by each caller's using block after the
        // lock is released.
        lock (_wmiLock)
        {
            using (var searcher=new ManagementObjectSearcher(new ManagementScope(BiosAttributesNamespace),new SelectQuery(query)))
            {
                var coll=searcher.Get();

                return new DisposableEnumerable<ManagementObject>(coll?.OfType<ManagementObject>());
            }
        }
    }

    private static string? EscapeWqlString(string? value)
    {
        // Backslashes are doubled before quotes are escaped, so the added escape characters are
        // not doubled again; a'b\ becomes a\'b\\.
        return value?.Replace("\\", "\\\\").Replace("'", "\\'");
    }

    private static string? GetAttributeHelpString(string attributeName)
    {
        return "";
    }

    private static bool ConvertAttributeToBoolean(object? attributeValue)
    {
        // Only a bool or a uint is interpreted: uint 1 gives true and uint 0 gives false. Null, an
        // int or any other type gives false.
        return attributeValue switch
        {
            bool b => b,
            uint i => i != 0,
            _ => false
        };
    }

    #endregion

    #region Fields

    /// <summary>
    /// This lock is held per instance and shared by DoManagementQuery and SetBiosAttribute, so
    /// separate BiosConfigAPI instances do not wait for each other.
    /// </summary>
    private readonly object _wmiLock = new object();

    #endregion
}
