/*
 * Declares LCD panel, lid and inverter control: brightness read and set in UInt16 levels, a panel
 * self-test started and stopped by separate calls, and inverter status, type, mode, vendor and ALS
 * limits. The enums give the codes that the inverter and lid getters return.
 */
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum InverterLampStatus : int
    {
        NoBackLightOrLampOff         = 0x0000,
        LampOn                       = 0x0001,
        /// <summary>
        /// 0xFFFF is 65535, UInt16.MaxValue, far above every valid code in these enums, so an error
        /// member cannot collide with a real value.
        /// </summary>
        ErrorLampUndefined           = 0xFFFF
    }

    public enum InverterType : int
    {
        D05OrOlder                   = 0x0000,
        D05Plus                      = 0x0001,
        M07OrNewer                   = 0x0002,
        ErrorInverterUndefined       = 0xFFFF
    }

    public enum InverterMode : int
    {
        /// <summary>
        /// The eight modes fill 0x0000 to 0x0007 without gaps.
        /// </summary>
        SMBusWithDPSTEnabled         = 0x0000, //0x0000
        PWM1                         = 0x0001,
        SMBus                        = 0x0002, //0x0002
        PWM2                         = 0x0003, //0x0003
        ALSwithDPST1                 = 0x0004,
        ALSwithDPST2                 = 0x0005,
        ALS1                         = 0x0006, //0x0006
        ALS2                         = 0x0007, //0x0007
        ErrorInverterModeUndefined   = 0xFFFF
    }

    public enum InverterVendorId : int
    {
        Maxim                        = 0x0000,
        MicroSemi                    = 0x0001,
        MPS                          = 0x0002,
        O2                           = 0x0003,
        ErrorInverterVendorIdUndefined = 0xFFFF
    }

    public enum LidSwitchState : int
    {
        LidIsClosed                  = 0x0000,
        LidIsOpen                    = 0x0001,
        ErrorLidUndefined            = 0xFFFF
    }

    public interface ILcd
    {
        UInt16 RetrievePanelId();

        UInt16 RetrieveMaxLcdBrightnessLevel();

        UInt16 RetrieveLcdCurrentBrightnessLevel();

        void SetLcdCurrentBrightnessLevel(UInt16 brightnessLevel);

        LidSwitchState GetLcdLidCurrentState();

        void StartPanelSelfTest();

        void StopPanelSelfTest();

        InverterLampStatus ReadInverterLampStatus();

        InverterType ReadInverterType();

        InverterMode RetrieveInverterMode();

        void SetInverterMode(InverterMode inverterMode);

        FaultStatusFlag RetrieveInverterFaultStatus();

        InverterVendorId RetrieveInverterVendorId();

        UInt16 RetrieveInverterALSBrightness();

        /// <summary>
        /// The low and high ALS limits are read as InverterALSLimit but written as a plain UInt16.
        /// </summary>
        InverterALSLimit RetrieveInverterALSLowLimit();

        void SetInverterALSLowLimit(UInt16 limit);

        InverterALSLimit RetrieveInverterALSHighLimit();

        void SetInverterALSHighLimit(UInt16 limit);

        /// <summary>
        /// Takes a raw UInt16 rather than an InverterLampStatus value.
        /// </summary>
        void LampControl(UInt16 value);
    }

}
