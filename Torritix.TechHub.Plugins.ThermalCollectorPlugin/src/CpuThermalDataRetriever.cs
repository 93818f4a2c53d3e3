/*
 * Reads per-socket CPU thermal readings through the platform services and turns each socket into a
 * CpuThermalData record. Setup must run before GetCpuThermalData: it takes the services and the
 * log from its argument array and caches the socket list once, so later calls reuse that list.
 * Each register read goes through a GetValue guard that logs a failure and yields null. One
 * unreadable value therefore leaves a single field empty instead of failing the whole socket.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins;

internal class CpuThermalDataRetriever : ICpuThermalDataRetriever
{
    private IDtpLog _log;
    private List<ISocThermal> _socThermal;

    /// <summary>
    /// Expects args[0] to be the platform services and args[1] the log; the casts throw if the
    /// order or types differ. Sockets are enumerated only here, using the DACI interface.
    /// </summary>
    public void Setup(params object[] args)
    {
        _log = (IDtpLog)args[1];
        var cps = (ICommonPlatformServices)args[0];
        _socThermal = cps.EnumerateSocThermals(SupportedDataRetrievalInterface.DACI);
    }

    public IEnumerable<(ItemId Cpu_Socket, CpuThermalData ThermalData)> GetCpuThermalData(ItemId itemId)
    {
        // A socket with Id 0 becomes the item id Cpu_0; this id is both the filter key and the key
        // returned alongside the data.
        var socketMap = from socket in _socThermal
                                let socketItemId = new ItemId($"Cpu_{socket.Id}")
                                select (socketItemId, socket);

        // An item id that matches no socket yields an empty list rather than an error. ToList
        // forces the register reads to happen during this call.
        return (from socket in socketMap
                where (itemId.IsAll || itemId == socket.socketItemId)
                select (socket.socketItemId, CreateCpuThermalData(socket.socket))
                ).ToList();
    }

    private CpuThermalData CreateCpuThermalData(ISocThermal socket)
    {
        var data = new CpuThermalData
        {
            MaximumJunctionTemperatureInCelsius = GetValue(() => socket.GetTjMax()),
            PackageTemperatureInCelsius = GetValue(() => socket.GetPackageTemp()),
            IACoreTemperatureInCelsius = (int?)GetValue(() => socket.GetIATemperature()),
            GTCoreTemperatureInCelsius = (int?)GetValue(() => socket.GetGTTemperature())
        };

        // GetCoreTemperatures is called inside the guarded delegate, but the projection into
        // CoreThermalData runs later, when AddRange enumerates the query. A null result becomes an
        // empty sequence, so Cores is left empty.
        data.Cores.AddRange(GetValue(() => from coreTemp in socket.GetCoreTemperatures()
                                           select new CoreThermalData
                                           {
                                               Name = coreTemp.Item1,
                                               CoreTemperatureInCelsius = (int?)coreTemp.Item2
                                           })
                            ?? Enumerable.Empty<CoreThermalData>());
        return data;
    }

    /// <summary>
    /// Two overloads are needed because T? is a nullable reference for classes and
    /// Nullable&lt;T&gt; for structs. Both log the exception message and return null.
    /// </summary>
    private T GetValue<T>(Func<T> func) where T: class
    {
        try
        {
            return func.Invoke();
        }
        catch (Exception e)
        {
            _log.Error("failed to read register")
                .Trace(e.Message);
            return default(T);
        }

    }

    private T? GetValue<T>(Func<T?> func) where T : struct 
    {
        try
        {
            return func.Invoke();
        }
        catch (Exception e)
        {
            _log.Error("failed to read register")
                .Trace(e.Message);
            return default(T?);
        }

    }
}
