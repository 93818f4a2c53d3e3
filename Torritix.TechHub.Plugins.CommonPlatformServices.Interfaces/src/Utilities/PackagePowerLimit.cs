/*
 * Holds one raw 64-bit register and decodes two power limits from it. Each limit is a 15-bit value
 * with an enable bit just above it: PL1 sits in the low half and PL2 in the same positions 32 bits
 * higher. Properties decode on every read and nothing else is stored. Construction needs a ulong,
 * since the parameterless constructor throws, and equality and hashing compare all 64 bits rather
 * than the four decoded fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct PackagePowerLimit : IEquatable<PackagePowerLimit>
    {
        /// <summary>
        /// Example: 0x000080C800008064 gives PackagePowerLimit1Enabled true, PackagePowerLimit1
        /// 100, PackagePowerLimit2Enabled true and PackagePowerLimit2 200. In the getters &gt;&gt;
        /// binds tighter than &amp;, so each reads as (value &gt;&gt; n) &amp; mask.
        /// </summary>
        private readonly ulong _regValue;

        /// <summary>
        /// Enable or disable Package Power Limit PL1 of Bit: 15
        /// </summary>
        public bool PackagePowerLimit1Enabled { get { return (_regValue >> 15 & 0x1) == 1; } }

        /// <summary>
        /// Package Power Limit PL1 of Bits: 14-00
        /// </summary>
        public uint PackagePowerLimit1 { get { return (uint)(_regValue & 0x7FFF); } }

        /// <summary>
        /// Enable or disable Package Power Limit PL2 of Bit: 47
        /// </summary>
        public bool PackagePowerLimit2Enabled { get { return (_regValue >> 47 & 0x1) == 1; } }

        /// <summary>
        /// Package Power Limit PL2 of Bits: 46-32
        /// </summary>
        public uint PackagePowerLimit2 { get { return (uint)(_regValue >> 32 & 0x7FFF); } }

        public PackagePowerLimit(ulong reg64)
        {
            _regValue = reg64;
        }

        public PackagePowerLimit()
        {
            // Blocks new PackagePowerLimit() without a register; default(PackagePowerLimit) does
            // not run this and yields both limits 0 and disabled.
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("PackagePowerLimit");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so the output always ends with a space and the
            // closing brace.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("PackagePowerLimit1Enabled = ");
            builder.Append(PackagePowerLimit1Enabled.ToString());
            builder.Append(", PackagePowerLimit1 = ");
            builder.Append(PackagePowerLimit1.ToString());
            builder.Append(", PackagePowerLimit2Enabled = ");
            builder.Append(PackagePowerLimit2Enabled.ToString());
            builder.Append(", PackagePowerLimit2 = ");
            builder.Append(PackagePowerLimit2.ToString());
            return true;
        }

        public static bool operator !=(PackagePowerLimit left, PackagePowerLimit right) => !(left == right);

        public static bool operator ==(PackagePowerLimit left, PackagePowerLimit right) => left.Equals(right);

        public override int GetHashCode()
        {
            return EqualityComparer<ulong>.Default.GetHashCode(_regValue);
        }

        public override bool Equals(object? obj)
        {
            return obj is PackagePowerLimit && Equals((PackagePowerLimit)obj);
        }

        public bool Equals(PackagePowerLimit other)
        {
            return EqualityComparer<ulong>.Default.Equals(_regValue, other._regValue);
        }
    }
}
