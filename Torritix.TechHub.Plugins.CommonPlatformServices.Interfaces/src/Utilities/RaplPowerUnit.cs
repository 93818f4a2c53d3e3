/*
 * Decodes two unit fields from one raw 32-bit register value, shifting and masking on each read
 * and storing only the raw value. Construction needs a uint, since the parameterless constructor
 * throws, and equality and hashing compare the full 32 bits.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct RaplPowerUnit : IEquatable<RaplPowerUnit>
    {
        /// <summary>
        /// Example: 0x00000A03 gives PowerUnits 3 and EnergyStatusUnits 10. Bits 4-7 and 13-31 are
        /// read by no property but still take part in equality.
        /// </summary>
        private readonly uint _regValue;

        /// <summary>
        /// Power Units of Bits: 0-3
        /// </summary>
        public uint PowerUnits { get { return _regValue & 0xF; } }

        /// <summary>
        /// Energy Status Units of Bits: 12-08
        /// </summary>
        public uint EnergyStatusUnits { get { return (_regValue >> 8) & 0x1F; } }

        public RaplPowerUnit(uint reg32)
        {
            _regValue = reg32;
        }

        public RaplPowerUnit()
        {
            // Blocks new RaplPowerUnit(); default(RaplPowerUnit) skips this and gives both fields
            // 0.
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("RaplPowerUnit");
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
            builder.Append("PowerUnits = ");
            builder.Append(PowerUnits.ToString());
            builder.Append(", EnergyStatusUnits = ");
            builder.Append(EnergyStatusUnits.ToString());
            return true;
        }

        public static bool operator !=(RaplPowerUnit left, RaplPowerUnit right) => !(left == right);

        public static bool operator ==(RaplPowerUnit left, RaplPowerUnit right) => left.Equals(right);

        public override int GetHashCode()
        {
            return EqualityComparer<uint>.Default.GetHashCode(_regValue);
        }

        public override bool Equals(object? obj)
        {
            return obj is RaplPowerUnit && Equals((RaplPowerUnit)obj);
        }

        public bool Equals(RaplPowerUnit other)
        {
            return EqualityComparer<uint>.Default.Equals(_regValue, other._regValue);
        }
    }
}
