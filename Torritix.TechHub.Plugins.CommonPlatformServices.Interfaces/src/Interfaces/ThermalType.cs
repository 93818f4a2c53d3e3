namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// ThermalType Enum.
    /// </summary>
    public enum ThermalType
    {
        /// <summary>
        /// CPU External Thermal.
        /// </summary>
        CpuExternalThermal = 0,

        /// <summary>
        /// Video Thermal.
        /// </summary>
        VideoThermal = 1,

        /// <summary>
        /// Memory 1 Thermal.
        /// </summary>
        MemoryThermal1 = 2,

        /// <summary>
        /// Platform Thermal.
        /// </summary>
        PlatformThermal = 3,

        /// <summary>
        /// AMbient Thermal.
        /// </summary>
        AmbientThermal = 4,

        /// <summary>
        /// Harddrive Thermal.
        /// </summary>
        HarddriveThermal = 5,

        /// <summary>
        /// CPU Internal Thermal.
        /// </summary>
        CpuInternalThermal = 6,

        /// <summary>
        /// Memory 2 Thermal.
        /// </summary>
        MemoryThermal2 = 7,

        /// <summary>
        /// Chipset Thermal.
        /// </summary>
        ChipsetThermal = 8,

        /// <summary>
        /// Charger Thermal.
        /// </summary>
        ChargerThermal = 9,

        /// <summary>
        /// BackPanel Thermal.
        /// </summary>
        BackPanelThermal = 10,

        /// <summary>
        /// Memory 3 Thermal.
        /// </summary>
        MemoryThermal3 = 11,

        /// <summary>
        /// Lte Thermal.
        /// </summary>
        LteThermal = 12,

        /// <summary>
        /// Undefined Thermal.
        /// </summary>
        Undefined = 0xFF,
    }
}
