using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Each property tests one register bit with mask 1 &lt;&lt; n; bit 10, for example, is 0x400.
    /// Bits 2, 3 and 15-31 have no property, yet equality and hashing still compare the whole
    /// 32-bit value.
    /// </summary>
    public readonly struct CorePerfLimitReasons : IEquatable<CorePerfLimitReasons>
    {
        /// <summary>
        /// Within this struct the simple name ThermalStatus resolves to the bool property. The
        /// ThermalStatus struct in the same namespace must therefore be written with its namespace
        /// here.
        /// </summary>
        private readonly uint _regValue;

        /// <summary>
        /// Status of Bit : 00
        /// </summary>
        public bool PochotStatus { get { return (_regValue & 0x1) != 0; } }

        /// <summary>
        /// Thermal Status of Bit : 01
        /// </summary>
        public bool ThermalStatus { get { return (_regValue & 0x2) != 0; } }

        /// <summary>
        /// Residency State Regulation Status of Bit : 04
        /// </summary>
        public bool ResidencyStateRegulationStatus { get { return (_regValue & 0x10) != 0; } }

        /// <summary>
        /// Running Average Thermal Limit Status of Bit : 05
        /// </summary>
        public bool RunningAverageThermalLimitStatus { get { return (_regValue & 0x20) != 0; } }

        /// <summary>
        /// Vccin Vr Therm Alert Status of Bit : 06
        /// </summary>
        public bool VRThermAlertStatus { get { return (_regValue & 0x40) != 0; } }

        /// <summary>
        /// Vccin Vr Therm Design Current Status of Bit : 07
        /// </summary>
        public bool VRThermDesignCurrentStatus { get { return (_regValue & 0x80) != 0; } }

        /// <summary>
        /// Other Status of Bit : 08
        /// </summary>
        public bool OtherStatus { get { return (_regValue & 0x100) != 0; } }

        /// <summary>
        /// Fully Integrated Voltage Regulator Vr Therm Design Current Status of Bit : 09
        /// </summary>
        public bool FullyIntegratedVoltageRegulatorThermDesignCurrentStatus { get { return (_regValue & 0x200) != 0; } }

        /// <summary>
        /// Package Level Power Limiting (PL1) Status of Bit : 10
        /// </summary>
        public bool PackageLevelPowerLimitingPL1Status { get { return (_regValue & 0x400) != 0; } }

        /// <summary>
        /// Package Level Power Limiting (PL2) Status of Bit : 11
        /// </summary>
        public bool PackageLevelPowerLimitingPL2Status { get { return (_regValue & 0x800) != 0; } }

        /// <summary>
        /// Max Turbo Limit Status of Bit : 12
        /// </summary>
        public bool MaxTurboLimitStatus { get { return (_regValue & 0x1000) != 0; } }

        /// <summary>
        /// Turbo Transition Attenuation Status of Bit : 13
        /// </summary>
        public bool TurboTransitionAttenuationStatus { get { return (_regValue & 0x2000) != 0; } }

        /// <summary>
        /// Turbo Velocity Boost Status of Bit : 14
        /// </summary>
        public bool TurboVelocityBoostStatus { get { return (_regValue & 0x4000) != 0; } }

        /// <summary>
        /// Any uint is accepted, and no bits are validated or cleared.
        /// </summary>
        public CorePerfLimitReasons(uint reg32)
        {
            _regValue = reg32;
        }

        /// <summary>
        /// default(CorePerfLimitReasons) skips this throw and holds zero, so every property reads
        /// false.
        /// </summary>
        public CorePerfLimitReasons()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("CorePerfLimitReasons");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            // Printed names match the property names exactly, including PochotStatus, and follow
            // bit order from bit 0.
            builder.Append("PochotStatus = ");
            builder.Append(PochotStatus.ToString());
            builder.Append(", ThermalStatus = ");
            builder.Append(ThermalStatus.ToString());
            builder.Append(", ResidencyStateRegulationStatus = ");
            builder.Append(ResidencyStateRegulationStatus.ToString());
            builder.Append(", RunningAverageThermalLimitStatus = ");
            builder.Append(RunningAverageThermalLimitStatus.ToString());
            builder.Append(", VRThermAlertStatus = ");
            builder.Append(VRThermAlertStatus.ToString());
            builder.Append(", VRThermDesignCurrentStatus = ");
            builder.Append(VRThermDesignCurrentStatus.ToString());
            builder.Append(", OtherStatus = ");
            builder.Append(OtherStatus.ToString());
            builder.Append(", FullyIntegratedVoltageRegulatorThermDesignCurrentStatus = ");
            builder.Append(FullyIntegratedVoltageRegulatorThermDesignCurrentStatus.ToString());
            builder.Append(", PackageLevelPowerLimitingPL1Status = ");
            builder.Append(PackageLevelPowerLimitingPL1Status.ToString());
            builder.Append(", PackageLevelPowerLimitingPL2Status = ");
            builder.Append(PackageLevelPowerLimitingPL2Status.ToString());
            builder.Append(", MaxTurboLimitStatus = ");
            builder.Append(MaxTurboLimitStatus.ToString());
            builder.Append(", TurboTransitionAttenuationStatus = ");
            builder.Append(TurboTransitionAttenuationStatus.ToString());
            builder.Append(", TurboVelocityBoostStatus = ");
            builder.Append(TurboVelocityBoostStatus.ToString());
            return true;
        }

        public static bool operator !=(CorePerfLimitReasons left, CorePerfLimitReasons right) => !(left == right);

        public static bool operator ==(CorePerfLimitReasons left, CorePerfLimitReasons right) => left.Equals(right);

        public override int GetHashCode()
        {
            return EqualityComparer<uint>.Default.GetHashCode(_regValue);
        }

        public override bool Equals(object? obj)
        {
            return obj is CorePerfLimitReasons && Equals((CorePerfLimitReasons)obj);
        }

        public bool Equals(CorePerfLimitReasons other)
        {
            return EqualityComparer<uint>.Default.Equals(_regValue, other._regValue);
        }
    }
}
