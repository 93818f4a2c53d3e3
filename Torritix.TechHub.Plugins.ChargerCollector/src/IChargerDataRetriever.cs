/*
 * Declares the charger readings that ChargerDataRetriever supplies; the static and dynamic
 * retrievers hold their reading source through this type.
 */
using System;
using System.Collections;

namespace Torritix.TechHub.Plugins
{
    public interface IChargerDataRetriever
    {
        BitArray GetChargerStatus();

        int GetDesignPowerDynamic();

        int GetDesignPowerStatic();

        bool IsPsidValid();

        bool IsAcPresent();
        
        int GetChargerId();

        int GetDesignVoltage();

        int GetDesignCurrent();

        DateTime GetManufactureDate();

        int GetSerialNumber();
    }
}
