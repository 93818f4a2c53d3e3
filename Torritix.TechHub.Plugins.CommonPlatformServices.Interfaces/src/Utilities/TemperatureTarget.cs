/*
 * Decodes two bytes of a four-byte register image once, in the constructor, and keeps only those
 * two values. Unlike the types that hold a byte array, it therefore does not depend on the
 * caller's array afterwards. Equality and hashing use the two decoded fields, so two instances
 * built from different arrays are equal when byte 2 and the low six bits of byte 3 match.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct TemperatureTarget : IEquatable<TemperatureTarget>
    {
        private readonly byte m_maxTemperature;
        private readonly byte m_Offset;
        
        /// <summary>
        /// Max temperature of Bits: 16-23
        /// </summary>
        public byte MaxTemperature { get { return m_maxTemperature; } }

        /// <summary>
        /// Max temperature target offset of Bits: 24-29
        /// </summary>
        public byte Offset { get { return m_Offset; } }

        public TemperatureTarget(byte[] bytes)
        {
            // Only bytes 2 and 3 are read, but four bytes are required; a null array throws
            // NullReferenceException here.
            if (bytes.Length < 4)
            {
                throw new ArgumentException("Argument should at least be 4 bytes long", "TemperatureTarget");
            }

            // Keeps bits 24-29 only. Example: bytes {0, 0, 100, 0x45} give Offset 5 and
            // MaxTemperature 100.
            m_Offset = (byte)(bytes[3] & 0x3F);
            m_maxTemperature = bytes[2];
        }

        public TemperatureTarget()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("TemperatureTarget");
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
            builder.Append("MaxTemperature = ");
            builder.Append(MaxTemperature.ToString());
            builder.Append(", Offset = ");
            builder.Append(Offset.ToString());
            return true;
        }

        public static bool operator !=(TemperatureTarget left, TemperatureTarget right) => !(left == right);

        public static bool operator ==(TemperatureTarget left, TemperatureTarget right) => left.Equals(right);

        public override int GetHashCode()
        {
            // Multiplies the first hash by a constant before adding the second, so swapping the
            // two values usually changes the hash.
            return EqualityComparer<byte>.Default.GetHashCode(m_maxTemperature) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(m_Offset);
        }

        public override bool Equals(object? obj)
        {
            return obj is TemperatureTarget && Equals((TemperatureTarget)obj);
        }

        public bool Equals(TemperatureTarget other)
        {
            return EqualityComparer<byte>.Default.Equals(m_maxTemperature, other.m_maxTemperature) && EqualityComparer<byte>.Default.Equals(m_Offset, other.m_Offset);
        }
    }
}
