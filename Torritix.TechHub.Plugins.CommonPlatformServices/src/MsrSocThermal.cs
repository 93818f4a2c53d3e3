/*
 * Reads per-core and package thermal values for one processor socket through an MSR accessor,
 * running each read on a chosen logical processor. The constructor takes the socket's affinity
 * entries. It keeps the entry with the lowest CoreId for package-wide reads and groups all entries
 * by CoreId for per-core reads. Every register read goes through GetValue, which turns any
 * exception into a logged null, so callers see null rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class MsrSocThermal : ISocThermal
{
    private readonly IProcessorAffinity _proc;
    private readonly IMsrTapp _msrTappCaller;
    private readonly IDtpLog _logger;

    /// <summary>
    /// One group per core, keyed by CoreId and sorted by that string key, so "10" sorts before "2".
    /// Each group holds the core's logical processors, and only the first of them is used for
    /// reads.
    /// </summary>
    private List<IGrouping<string, IProcessorAffinity>> _cores;

    public MsrSocThermal(uint socketId, IMsrTapp msrTappCaller, IDtpLog log, IGrouping<uint, IProcessorAffinity> p)
    {
        _msrTappCaller = msrTappCaller;
        _logger = log;
        Id = socketId;
        // Package-level reads run on the entry with the lowest CoreId. First throws if the
        // grouping is empty, so the socket must have at least one entry.
        _proc = p.OrderBy(a => a.CoreId).First();
        _cores = p.GroupBy(b => b.CoreId).OrderBy(c => c.Key).ToList();
    }

    public uint Id { get; }

    /// <summary>
    /// Gives one (CoreId, temperature) pair per core, in _cores order, computed as tjMax minus the
    /// core's thermal-status reading; for example, tjMax 100 and a reading of 35 give 65. A null
    /// tjMax or a failed read leaves that core's value null without affecting the other cores.
    /// </summary>
    public List<(string, float?)> GetCoreTemperaturesByOffset(int? tjMax)
    {
        return _cores.Select(core =>
        {
            (string, float?) coreTemperatures = (core.Key, null);
            // The tuple is captured and set inside the delegate, so it holds the reading only if
            // Run has invoked the delegate by the time it returns.
            core.First().Run(() =>
            {
                coreTemperatures.Item2 = GetValue(() => tjMax - _msrTappCaller.ThermalStatus.Temperature);
            });
            return coreTemperatures;
        }).ToList();
    }

    public uint? GetPackageTemperatureBelowOffset()
    {
        byte? result = _proc.Run(() => GetValue(() => _msrTappCaller.PackageThermalStatus.PackageTemperature));
        // Null stays null; otherwise the byte is widened to uint.
        return result == null ? null : result.Value;
    }

    public int? GetTjMax()
    {
        // TjMax is the MaxTemperature field of the temperature target register, read on the
        // package core like the package reading above.
        byte? value = _proc.Run(() => GetValue(() => _msrTappCaller.TemperatureTarget.MaxTemperature));
        return value == null ? null : (int)value;
    }

    /// <summary>
    /// Overload for delegates that already produce a nullable, such as the tjMax subtraction. Any
    /// exception is logged with its message and becomes null.
    /// </summary>
    private T? GetValue<T>(Func<T?> func) where T : struct
    {
        try
        {
            return func();
        }
        catch (Exception e)
        {
            _logger.Error("failed to read register").Trace(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Same handling for delegates that return a plain value type, wrapping the result in a
    /// nullable.
    /// </summary>
    private T? GetValue<T>(Func<T> func) where T : struct
    {
        try
        {
            return func();
        }
        catch (Exception e)
        {
            _logger.Error("failed to read register").Trace(e.Message);
            return null;
        }
    }

    public uint? GetTCCOffset() => throw new NotImplementedException();
    public int? GetPackageTemp() => throw new NotImplementedException();
    public uint? GetGraphicsTCCOffset() => throw new NotImplementedException();
    public bool? GetGraphicsTCCOffsetValid() => throw new NotImplementedException();
    public bool? IsTCCOffsetProgrammable() => throw new NotImplementedException();
    public float? GetDRAMTemperature() => throw new NotImplementedException();
    public float? GetDisplayTemperature() => throw new NotImplementedException();
    public float? GetGTMaxTemperature() => throw new NotImplementedException();
    public float? GetGTMinTemperature() => throw new NotImplementedException();
    public float? GetIATemperature() => throw new NotImplementedException();
    public float? GetIPUTemperature() => throw new NotImplementedException();
    public float? GetLLCMaxTemperature() => throw new NotImplementedException();
    public float? GetLLCMinTemperature() => throw new NotImplementedException();
    public float? GetMediaTemperature() => throw new NotImplementedException();
    public float? GetNPUTemperature() => throw new NotImplementedException();
    public float? GetPCHTemperature() => throw new NotImplementedException();
    public float? GetSATemperature() => throw new NotImplementedException();
    public float? GetGTTemperature() => throw new NotImplementedException();
    public List<(string, float?)> GetCoreTemperatures() => throw new NotImplementedException();
    public uint? GetGTTemperatureBelowOffset() => throw new NotImplementedException();
}
