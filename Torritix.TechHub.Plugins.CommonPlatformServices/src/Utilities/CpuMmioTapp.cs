using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Provides a wrapper class on CPU MMIO (MCHBAR) that allows easy capture of data from registers listed in the
    /// EDS
    /// </summary>
    public class CpuMmioTapp : ICpuMmioTapp, ITappMarker
    {
        /// <summary>
        /// The caller used to read the CPU MMIO registers
        /// </summary>
        private ICpuMmioCaller mmioCaller;

        /// <summary>
        /// Instantiates a new CpuMmioTapp.
        /// </summary>
        /// <param name="mmioCaller">A valid ICpuMmioCaller object.</param>
        public CpuMmioTapp(ICpuMmioCaller mmioCaller)
        {
            this.mmioCaller = mmioCaller;
        }

        /// <summary>
        /// Provides 64-bit read off CPU.
        /// </summary>
        /// <param name="offset">offset of the target register from base address.</param>
        /// <returns>The 64-bit read value of the requested register.</returns>
        /// <exception cref="NotSupportedException">target is not supported on the SKU and base address is 0.</exception>
        private UInt64 ReadAndCheckMmio64(int offset)
        {
            // A zero read is taken as the register being absent on this SKU, so a genuine all-zero
            // register value also raises NotSupportedException.
            Int64 retVal = mmioCaller.ReadCpuMmio64(offset);
            if (retVal != 0)
            {
                return (ulong)retVal;
            }

            // The offset prints as four upper-case hex digits, so 0x5F40 appears as
            // "MCHBAR+5F40h".
            throw new NotSupportedException($"MCHBAR+{offset:X04}h is not supported on this SKU");
        }

        /// <summary>
        /// The Tjmax of the Gttslice registers, and temperature related to throttle threshold t1 and t2, not used.
        /// Get ThermalStatusGT from the eDS, section 4.2.1.
        /// </summary>
        public ThermalStatus ThermalStatusGT
        {
            get
            {
                // The 32-bit read is split into its bytes in machine order, which on x86 and Arm64
                // Windows is little-endian, so the lowest byte comes first.
                byte[] res = BitConverter.GetBytes(mmioCaller.ReadCpuMmio32(0x59C0));
                return new ThermalStatus(res);
            }
        }

        /// <summary>
        /// The target temperature for the GTslice CF Tj Profile.  Get TemperatureTarget from the eDS, section 4.2.1.
        /// </summary>
        public TemperatureTarget TemperatureTarget
        {
            get
            {
                byte[] res = BitConverter.GetBytes(mmioCaller.ReadCpuMmio32(0x599C));
                return new TemperatureTarget(res);
            }
        }

        /// <summary>
        /// The Primary Plane Current Temperature IA. Get PrimaryPlane0Therm from the eDS, section 4.2.1.
        /// </summary>
        public uint PrimaryPlane0Temperature
        {
            get
            {
                // Only the low byte is kept; bits above bit 7 are dropped.
                return (uint)(mmioCaller.ReadCpuMmio32(0x597C) & 0xFF);
            }
        }

        /// <summary>
        /// Package Power Limit1 and 2 from MMIO.  Get PackagePowerLimit from the eDS, section 4.2.1.
        /// </summary>
        public PackagePowerLimit PackagePowerLimit
        {
            get
            {
                PackagePowerLimit PkgPowerLimitMmio;
                // Unlike the TDP levels, this read is not checked, so a zero value still builds a
                // PackagePowerLimit.
                PkgPowerLimitMmio = new PackagePowerLimit((ulong)mmioCaller.ReadCpuMmio64(0x59A0));
                return PkgPowerLimitMmio;
            }
        }

        /// <summary>
        /// Configurable TDP Level 1 and 2 from MMIO register. TDP level 1 = MCHBAR +5F40h; TDP level 2 = MCHBAR +5F48h.
        /// </summary>
        public ConfigurableTDPLevel ConfigurableTDPLevel1
        {
            get
            {
                // Throws NotSupportedException when the register reads zero.
                return new ConfigurableTDPLevel(ReadAndCheckMmio64(0x5F40));
            }
        }

        /// <summary>
        /// Same as level 1 but at offset 5F48h; throws NotSupportedException when the register
        /// reads zero.
        /// </summary>
        public ConfigurableTDPLevel ConfigurableTDPLevel2
        {
            get
            {
                return new ConfigurableTDPLevel(ReadAndCheckMmio64(0x5F48));
            }
        }
    }
}
