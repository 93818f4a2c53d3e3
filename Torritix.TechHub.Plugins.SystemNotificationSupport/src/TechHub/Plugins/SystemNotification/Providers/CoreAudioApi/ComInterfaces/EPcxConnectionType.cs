namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// Physical connector of an audio jack (KSJACK_DESCRIPTION.ConnectionType).
    /// </summary>
    internal enum EPcxConnectionType
    {
        Unknown = 0,
        Analog3Point5mm = 1,
        Quarter = 2,
        AtapiInternal = 3,
        RCA = 4,
        Optical = 5,
        OtherDigital = 6,
        OtherAnalog = 7,
        MultichannelAnalogDIN = 8,
        XlrProfessional = 9,
        RJ11Modem = 10,
        Combination = 11,
    }
}
