/*
 * Exposes system, baseboard and firmware fields one call at a time. SystemInformationRetriever
 * reads them to fill a SystemInformation record.
 */
namespace Torritix.TechHub.Plugins
{
    using System;

    /// <summary>
    /// ISystemInformationBiosDataRetriever.
    /// </summary>
    public interface ISystemInformationBiosDataRetriever
    {
        string GetBiosVersion();

        /// <summary>
        /// SystemInformationRetriever maps null or an undefined value to ChassisTypeReservedId, and
        /// maps null to UnknownCatalogue.
        /// </summary>
        sbyte? GetChassisType();

        string GetSystemProductName();

        string GetSystemServiceTag();

        string GetSkuNumber();

        string GetBaseboardProductName();

        string GetBaseboardSerialNumber();

        string GetBaseboardVersion();

        string GetBaseboardPpid();

        string GetAssetTag();

        DateTime? GetManufactureDate();

        DateTime? GetFirstPowerOnDate();

        string GetSystemManufacturer();
    }
}
