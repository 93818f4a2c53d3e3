namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum BootDevice
    {
        /// <summary>
        /// Values 0–3 come in order. Diagnostics jumps to 0xE0, so ServiceOS is 0xE1 and Dbar is
        /// 0xE2.
        /// </summary>
        Disable = 0,
        Fdd,            // Floppy Disk Drive
        Hdd,            // Hard Disk Drive
        CdRom,          // Removable Device. CD/DVD/USB/BD
        Diagnostics = 0xE0,   // Internal Diags
        ServiceOS,      // unused in SA 2.1.
        Dbar
    }
}
