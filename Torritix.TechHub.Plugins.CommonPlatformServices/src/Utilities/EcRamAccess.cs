/*
 * Reads EC RAM values by invoking named WMI methods on the DDVWmiMethodFunction class in ROOT\WMI.
 * GetValue creates an ExecWmi helper for the requested type, and the helper looks up which output
 * property the method fills. It invokes the method with the index as arg2 on the first instance
 * returned, then casts that property to the requested type. A null result becomes
 * RetrievalMethodNullResultException. A ManagementException during the call becomes
 * RetrievalMethodNullResultException, and other call errors become DtpException. Cast failures
 * become ArgumentException or DtpException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public sealed class EcRamAccess : IEcRamAccess
{
    internal const string Namespace = @"ROOT\WMI";
    internal const string ClassPath = @"DDVWmiMethodFunction";

    /// <summary>
    /// Maps each callable method to the output property it returns, either argr or RawData. Only
    /// methods listed here can be invoked, and the enum member's name is used as the WMI method
    /// name.
    /// </summary>
    private static readonly IReadOnlyDictionary<EcRamMethods, string> WmiMethodTable = new Dictionary<EcRamMethods, string>
    {
        { EcRamMethods.ExecAThermalFanRead, Argr },
        { EcRamMethods.ExecBThermalFanRead, Argr },
        { EcRamMethods.ExecCThermalFanRead, Argr },
        { EcRamMethods.ExecDThermalFanRead, Argr },
        { EcRamMethods.ExecEThermalFanRead, Argr },
        { EcRamMethods.ExecFThermalFanRead, Argr },
        { EcRamMethods.ExecGThermalFanRead, Argr },
        { EcRamMethods.ExecHThermalFanRead, Argr },
        { EcRamMethods.ExecIThermalFanRead, Argr },
        { EcRamMethods.ExecJThermalFanRead, Argr },
        { EcRamMethods.ExecKThermalFanRead, Argr },
        { EcRamMethods.ExecLThermalFanRead, Argr },
        { EcRamMethods.ExecMThermalFanRead, Argr },
        { EcRamMethods.ExecNThermalFanRead, Argr },
        { EcRamMethods.ExecQTestThermalFan, Rawdata },
        { EcRamMethods.ExecRTestThermalFan, Rawdata },
        { EcRamMethods.ExecT, Argr },
        { EcRamMethods.ExecUTestCPUBWAsymmetric, Rawdata },
        { EcRamMethods.ExecVTestSOCBWAsymmetric, Rawdata },
        { EcRamMethods.ExecYGetPSysPSUSmpsDpmThrl, Argr }
    };

    public TQuery GetValue<TQuery>(EcRamMethods method, uint index)
    {
        // A new ExecWmi is created for each call, so its instance lock covers only this call.
        var value = new ExecWmi<TQuery>().GetValue(method, index);
        if(value == null)
        {
            throw new RetrievalMethodNullResultException("No valid data returned from EC Ram");
        }

        return value;
    }

    private class ExecWmi<TQuery>
    {
        private readonly object _wmiLock = new();
        private readonly IReadOnlyList<Type> _supportTypes = new List<Type>
        {
            typeof(uint),
            typeof(string),
            typeof(byte[])
        };

        public TQuery GetValue(EcRamMethods method, uint index)
        {
            ManagementBaseObject? mbo;

            // An unlisted method is rejected before any WMI access takes place.
            if (!WmiMethodTable.TryGetValue(method, out var query))
            {
                throw new ArgumentException($"{nameof(ExecWmi<TQuery>)}: argument {method} is invalid");
            }

            lock (_wmiLock)
            {
                var methodName = method.ToString();

                try
                {
                    using var items = new SmarterWmiHelper(Namespace, ClassPath).Get();
                    // Only the first instance returned is used for the invocation.
                    var target = items.First();

                    using var inputs = target.GetMethodParameters(methodName);
                    inputs["arg2"] = index;
                    mbo = target.InvokeMethod(methodName, inputs, null);
                }
                catch (ManagementException e)
                {
                    throw new RetrievalMethodNullResultException($"EC Ram WMI call failed with Management Exception: {e}", e);
                }
                catch (Exception e)
                {
                    throw new DtpException($"WMI data for {Namespace}:{ClassPath}:{methodName} error(index:{index}).", e);
                }
            }

            try
            {
                // Reads the property chosen from WmiMethodTable, for example argr for ExecT, and
                // casts it directly to TQuery. If the property is null and TQuery is a reference
                // type, null is returned and GetValue turns it into
                // RetrievalMethodNullResultException.
                return (TQuery)mbo[query];
            }
            catch (ManagementException e)
            {
                throw new ArgumentException($"{nameof(GetValue)}: argument-{query} invalid=> {e.Message}");
            }
            catch (Exception e)
            {
                throw new DtpException("Data casting error.", e);
            }
        }
    }
    private const string Argr = "argr";
    private const string Rawdata = "RawData";
}
