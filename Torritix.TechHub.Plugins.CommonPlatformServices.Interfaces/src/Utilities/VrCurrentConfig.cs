/*
 * Keeps one raw 32-bit register value and exposes a single 13-bit field from it through Pl4Value.
 * Construction needs a uint, since the parameterless constructor throws. Equality and hashing
 * compare all 32 bits, not just the decoded field.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct VrCurrentConfig : IEquatable<VrCurrentConfig>
    {
        /// <summary>
        /// Example: 0x00002190 gives Pl4Value 0x0190, which is 400; no 1/8 scaling is applied here.
        /// Bits 13-31 are read by no property but still affect equality.
        /// </summary>
        private readonly uint _regValue;

        /// <summary>
        /// PL4 Limit decoded from input Registry Value as: (Limit (Amps)) = (Limit [12:0] * (1/8)) (in reference to SKL EDS Vol.2 Control register Section Pg.669)
        /// </summary>
        public uint Pl4Value { get { return _regValue & 0x1FFF; } }

        public VrCurrentConfig(uint reg32)
        {
            _regValue = reg32;
        }

        public VrCurrentConfig()
        {
            // default(VrCurrentConfig) skips this constructor and gives Pl4Value 0.
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("VrCurrentConfig");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so the text always ends with a space and the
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
            builder.Append("Pl4Value = ");
            builder.Append(Pl4Value.ToString());
            return true;
        }

        public static bool operator !=(VrCurrentConfig left, VrCurrentConfig right) => !(left == right);

        public static bool operator ==(VrCurrentConfig left, VrCurrentConfig right) => left.Equals(right);
        
        public override int GetHashCode()
        {
            return EqualityComparer<uint>.Default.GetHashCode(_regValue);
        }

        public override bool Equals(object? obj)
        {
            return obj is VrCurrentConfig && Equals((VrCurrentConfig)obj);
        }

        public bool Equals(VrCurrentConfig other)
        {
            return EqualityComparer<uint>.Default.Equals(_regValue, other._regValue);
        }
    }
}
