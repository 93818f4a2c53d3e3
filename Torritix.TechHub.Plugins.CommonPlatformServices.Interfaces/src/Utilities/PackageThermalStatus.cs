/*
 * Wraps a byte array of at least four bytes and reads a 32-bit status word from it bit by bit,
 * with byte 0 holding bits 0-7, byte 1 holding bits 8-15, and so on. Each flag property goes
 * through GetBit, which turns one masked byte into TappBit.Set or TappBit.Unset, and the
 * temperature is a 7-bit field in byte 2. Nothing is decoded up front, so every property read sees
 * the array as it is at that moment. Equality and hashing work on the array reference, not on its
 * contents.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct PackageThermalStatus : IEquatable<PackageThermalStatus>
    {
        /// <summary>
        /// Holds the array passed to the constructor, kept by reference; bytes past index 3 are
        /// accepted but read by no property.
        /// </summary>
        private readonly byte[] _bytes;

        public PackageThermalStatus(byte[] bytes)
        {
            // Every property indexes at most byte 3, so this check keeps the getters in range. A
            // null array throws NullReferenceException here rather than ArgumentException.
            if (bytes.Length < 4)
            {
                throw new ArgumentException("Argument should at least be 4 bytes long", "PackageThermalStatus");
            }

            // No copy is made, so later writes to the caller's array change what the properties
            // report.
            _bytes = bytes;
        }

        public PackageThermalStatus()
        {
            // new PackageThermalStatus() throws, but default(PackageThermalStatus) skips this and
            // leaves _bytes null, so its properties throw on read.
            throw new NotSupportedException();
        }

        private TappBit GetBit(int byteIndex, byte mask)
        {
            // Bit n of the status word is at byteIndex n / 8 with mask 1 << (n % 8), and any
            // nonzero masked result counts as Set. Example: bit 10 is byte 1, mask 4.
            return ((_bytes[byteIndex] & mask) == 0) ? TappBit.Unset : TappBit.Set;
        }

        /// <summary>
        /// Package Sensor Status of Bit :0
        /// </summary>
        public TappBit PackageSensorStatus
        {
            get
            {
                return GetBit(0, 1);
            }
        }

        /// <summary>
        /// Package Sensor Log of Bit :1
        /// </summary>
        public TappBit PackageSensorLog
        {
            get
            {
                return GetBit(0, 2);
            }
        }

        /// <summary>
        /// Package Prochot Status of Bit :2
        /// </summary>
        public TappBit PackageProchotStatus
        {
            get
            {
                return GetBit(0, 4);
            }
        }

        /// <summary>
        /// Package Prochot Log of Bit :3
        /// </summary>
        public TappBit PackageProchotLog
        {
            get
            {
                return GetBit(0, 8);
            }
        }

        /// <summary>
        /// Package Out of Spec Status of Bit :4
        /// </summary>
        public TappBit PackageOutOfSpecStatus
        {
            get
            {
                return GetBit(0, 16);
            }
        }

        /// <summary>
        /// Package Out of Spec Log of Bit :5
        /// </summary>
        public TappBit PackageOutOfSpecLog
        {
            get
            {
                return GetBit(0, 32);
            }
        }

        /// <summary>
        /// Package Threshold#1 Status of Bit :6
        /// </summary>
        public TappBit PackageThreshold1Status
        {
            get
            {
                return GetBit(0, 64);
            }
        }

        /// <summary>
        /// Package Threshold#1 Log of Bit :7
        /// </summary>
        public TappBit PackageThreshold1Log
        {
            get
            {
                return GetBit(0, 128);
            }
        }

        /// <summary>
        /// Package Threshold#2 Status of Bit :8
        /// </summary>
        public TappBit PackageThreshold2Status
        {
            get
            {
                // Byte 1 starts at word bit 8, so mask 1 here is bit 8.
                return GetBit(1, 1);
            }
        }

        /// <summary>
        /// Package Threshold#2 Log of Bit :9
        /// </summary>
        public TappBit PackageThreshold2Log
        {
            get
            {
                return GetBit(1, 2);
            }
        }

        /// <summary>
        /// Package Power Limitation Status of Bit :10
        /// </summary>
        public TappBit PackagePowerLimitationStatus
        {
            get
            {
                return GetBit(1, 4);
            }
        }

        /// <summary>
        /// Package Power Limitation Log of Bit :11
        /// </summary>
        public TappBit PackagePowerLimitationLog
        {
            get
            {
                return GetBit(1, 8);
            }
        }

        /// <summary>
        /// Package Temperature of Bits : 16-22
        /// </summary>
        public byte PackageTemperature
        {
            get
            {
                // Keeps bits 16-22 and drops bit 23, so the result ranges from 0 to 127. Example:
                // byte 2 = 0xB5 gives 0x35, which is 53.
                return (byte)(_bytes[2] & 0x7F);
            }
        }

        /// <summary>
        /// Hardware Feedback Status of Bit :26
        /// </summary>
        public TappBit HardwareFeedbackStatus
        {
            get
            {
                // Byte 3 holds bits 24-31, so mask 4 is bit 26. Bits 12-15, 23-25 and 27-31 are
                // read by no property.
                return GetBit(3, 4);
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("PackageThermalStatus");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so the space before the closing brace is always
            // written.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("PackageSensorStatus = ");
            builder.Append(PackageSensorStatus.ToString());
            builder.Append(", PackageSensorLog = ");
            builder.Append(PackageSensorLog.ToString());
            builder.Append(", PackageProchotStatus = ");
            builder.Append(PackageProchotStatus.ToString());
            builder.Append(", PackageProchotLog = ");
            builder.Append(PackageProchotLog.ToString());
            builder.Append(", PackageOutOfSpecStatus = ");
            builder.Append(PackageOutOfSpecStatus.ToString());
            builder.Append(", PackageOutOfSpecLog = ");
            builder.Append(PackageOutOfSpecLog.ToString());
            builder.Append(", PackageThreshold1Status = ");
            builder.Append(PackageThreshold1Status.ToString());
            builder.Append(", PackageThreshold1Log = ");
            builder.Append(PackageThreshold1Log.ToString());
            builder.Append(", PackageThreshold2Status = ");
            builder.Append(PackageThreshold2Status.ToString());
            builder.Append(", PackageThreshold2Log = ");
            builder.Append(PackageThreshold2Log.ToString());
            builder.Append(", PackagePowerLimitationStatus = ");
            builder.Append(PackagePowerLimitationStatus.ToString());
            builder.Append(", PackagePowerLimitationLog = ");
            builder.Append(PackagePowerLimitationLog.ToString());
            builder.Append(", PackageTemperature = ");
            builder.Append(PackageTemperature.ToString());
            builder.Append(", HardwareFeedbackStatus = ");
            builder.Append(HardwareFeedbackStatus.ToString());
            return true;
        }

        public static bool operator !=(PackageThermalStatus left, PackageThermalStatus right) => !(left == right);

        public static bool operator ==(PackageThermalStatus left, PackageThermalStatus right) => left.Equals(right);

        public override int GetHashCode()
        {
            // The default comparer for byte[] hashes by reference, so equal contents in different
            // arrays do not in general give equal hashes.
            return EqualityComparer<byte[]>.Default.GetHashCode(_bytes);
        }

        public override bool Equals(object? obj)
        {
            return obj is PackageThermalStatus && Equals((PackageThermalStatus)obj);
        }

        public bool Equals(PackageThermalStatus other)
        {
            // Compares references: two instances are equal only when they wrap the same array,
            // even if another array holds identical bytes.
            return EqualityComparer<byte[]>.Default.Equals(_bytes, other._bytes);
        }
    }
}
