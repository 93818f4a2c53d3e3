using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown
{
    /// <summary>
    /// Supported Device Flag.
    /// </summary>
    [Flags]
    public enum SupportedDeviceFlag : uint
    {
        /// <summary>
        /// Audio device.
        /// </summary>
        Audio = 0x00000001,

        /// <summary>
        /// Battery device.
        /// </summary>
        Battery = 0x00000002,

        /// <summary>
        /// Charger device.
        /// </summary>
        Charger = 0x00000004,

        /// <summary>
        /// Cables device.
        /// </summary>
        Cables = 0x00000008,

        /// <summary>
        /// Disk device.
        /// </summary>
        Disk = 0x00000010,

        /// <summary>
        /// OS Boot path device.
        /// </summary>
        OsBootPath = 0x00000020,

        /// <summary>
        /// Fan device.
        /// </summary>
        Fan = 0x00000040,

        /// <summary>
        /// Keyboard device.
        /// </summary>
        Keyboard = 0x00000080,

        /// <summary>
        /// LCD device.
        /// </summary>
        LCD = 0x00000100,

        /// <summary>
        /// Memory device.
        /// </summary>
        Memory = 0x00000200,

        /// <summary>
        /// Network interface.
        /// </summary>
        NIC = 0x00000400,

        /// <summary>
        /// Optical disk.
        /// </summary>
        OpticalDisk = 0x00000800,

        /// <summary>
        /// PCI-E device.
        /// </summary>
        PCIe = 0x00001000,

        /// <summary>
        /// Processor.
        /// </summary>
        Processor = 0x00002000,

        /// <summary>
        /// System management.
        /// </summary>
        SystemManagement = 0x00004000,

        /// <summary>
        /// Universal serial bus.
        /// </summary>
        USB = 0x00008000,

        /// <summary>
        /// Video device.
        /// </summary>
        Video = 0x00010000,

        /// <summary>
        /// None.
        /// </summary>
        None = 0x00000000,
    }
}
