/*
 * Contract for per-socket CPU thermal reads; Setup must be called before GetCpuThermalData.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

using System.Collections.Generic;

namespace Torritix.TechHub.Plugins;

internal interface ICpuThermalDataRetriever
{
    void Setup(params object[] args);
    IEnumerable<(ItemId Cpu_Socket, CpuThermalData ThermalData)> GetCpuThermalData(ItemId itemId);
}
