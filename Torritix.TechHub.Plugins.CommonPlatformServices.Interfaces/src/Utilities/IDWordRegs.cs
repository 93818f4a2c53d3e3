namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines DWord defines.
    /// </summary>
    public interface IDWordRegs
    {
        /// <summary>
        /// Gets or sets unsigend 32 bit integer in Eax.
        /// </summary>
        public uint Eax { get; set; }

        /// <summary>
        /// Gets or sets unsigend 32 bit integer in Ebx.
        /// </summary>
        public uint Ebx { get; set; }

        /// <summary>
        /// Gets or sets unsigend 32 bit integer in Ecx.
        /// </summary>
        public uint Ecx { get; set; }

        /// <summary>
        /// Gets or sets unsigend 32 bit integer in Edx.
        /// </summary>
        public uint Edx { get; set; }
    }
}
