/*
 * Wraps one raw 64-bit register value and decodes four fixed-width fields from it by shifting and
 * masking on each property read, so only the raw value is stored. A value can be built only from a
 * ulong, because the parameterless constructor throws; default(ConfigurableTDPLevel) skips that
 * constructor and yields a zero register. ToString prints the four decoded fields, while equality
 * and hashing use the whole raw value. Two values that differ only in bits no property reads
 * therefore compare unequal but print the same.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct ConfigurableTDPLevel : IEquatable<ConfigurableTDPLevel>
    {
        /// <summary>
        /// Example: 0x00C8006400200050 gives MinimumPackagePower 200, MaximumPackagePower 100,
        /// DtpRatio 32 and PackageDtp 80. Bits 63, 47, 31-24 and 15 are read by no property.
        /// </summary>
        private readonly ulong _regValue;

        /// <summary>
        /// Reported minimum Package Power of Bits: 62-48
        /// </summary>
        public uint MinimumPackagePower { get { return (uint)((_regValue >> 48) & 0x7FFF); } }

        /// <summary>
        /// Reported maximum Package Power of Bits: 46-32
        /// </summary>
        public uint MaximumPackagePower { get { return (uint)((_regValue >> 32) & 0x7FFF); } }

        /// <summary>
        /// Reported Dtp Ratio of Bits: 23-16
        /// </summary>
        public uint DtpRatio { get { return (uint)((_regValue >> 16) & 0xFF); } }

        /// <summary>
        /// Reported Package Dtp of Bits: 14-00
        /// </summary>
        public uint PackageDtp { get { return (uint)(_regValue & 0x7FFF); } }

        public ConfigurableTDPLevel(ulong reg64)
        {
            _regValue = reg64;
        }

        /// <summary>
        /// Blocks new ConfigurableTDPLevel() without a register value;
        /// default(ConfigurableTDPLevel) does not run this and gives every field 0.
        /// </summary>
        public ConfigurableTDPLevel()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("ConfigurableTDPLevel");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so a space always comes before the closing brace.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("MinimumPackagePower = ");
            builder.Append(MinimumPackagePower.ToString());
            builder.Append(", MaximumPackagePower = ");
            builder.Append(MaximumPackagePower.ToString());
            builder.Append(", DtpRatio = ");
            builder.Append(DtpRatio.ToString());
            builder.Append(", PackageDtp = ");
            builder.Append(PackageDtp.ToString());
            return true;
        }

        public static bool operator !=(ConfigurableTDPLevel left, ConfigurableTDPLevel right) => !(left == right);
        
        public static bool operator ==(ConfigurableTDPLevel left, ConfigurableTDPLevel right) => left.Equals(right);

        public override int GetHashCode()
        {
            return EqualityComparer<ulong>.Default.GetHashCode(_regValue);
        }

        public override bool Equals(object? obj)
        {
            return obj is ConfigurableTDPLevel && Equals((ConfigurableTDPLevel)obj);
        }

        public bool Equals(ConfigurableTDPLevel other)
        {
            return EqualityComparer<ulong>.Default.Equals(_regValue, other._regValue);
        }
    }
}
