/*
 * Wraps a byte array of at least four bytes and reads a 32-bit status word from it, with byte 0
 * holding bits 0-7 up to byte 3 holding bits 24-31. The sixteen flags in bits 0-15 go through
 * GetBit and come back as TappBit values. The temperature, resolution and validity fields are
 * masked directly from bytes 2 and 3. Every read goes to the array as it stands, since nothing is
 * decoded up front, and equality and hashing use the array reference rather than its contents.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public readonly struct ThermalStatus : IEquatable<ThermalStatus>
     {
        /// <summary>
        /// Kept by reference from the constructor; only indexes 0 to 3 are ever read.
        /// </summary>
        private readonly byte[] _bytes;

        public ThermalStatus(byte[] bytes)
        {
            // Guards byte 3, the highest index the getters use. A null array fails on .Length with
            // NullReferenceException instead.
            if (bytes.Length < 4)
            {
                throw new ArgumentException("Argument should at least be 4 bytes long", "ThermalStatus");
            }

            // The caller's array is not copied, so changing it afterwards changes every property
            // read.
            _bytes = bytes;
        }

        public ThermalStatus()
        {
            // new ThermalStatus() throws, but default(ThermalStatus) bypasses this with _bytes
            // null, and any property read then throws.
            throw new NotSupportedException();
        }

        private TappBit GetBit(int byteIndex, byte mask)
        {
            // Maps bit n of the word to byteIndex n / 8 and mask 1 << (n % 8), returning Set for
            // any nonzero masked value. Example: bit 13 is byte 1, mask 32.
            return ((_bytes[byteIndex] & mask) == 0) ? TappBit.Unset : TappBit.Set;
        }

        /// <summary>
        /// Monitor Status of Bit :0
        /// </summary>
        public TappBit MonitorStatus
        {
            get
            {
                return GetBit(0, 1);
            }
        }

        /// <summary>
        /// Monitor Log of Bit :1
        /// </summary>
        public TappBit MonitorLog
        {
            get
            {
                return GetBit(0, 2);
            }
        }

        /// <summary>
        /// Prochot Status of Bit :2
        /// </summary>
        public TappBit ProchotStatus
        {
            get
            {
                return GetBit(0, 4);
            }
        }

        /// <summary>
        /// Prochot Log of Bit :3
        /// </summary>
        public TappBit ProchotLog
        {
            get
            {
                return GetBit(0, 8);
            }
        }

        /// <summary>
        /// Out of Spec Status of Bit :4
        /// </summary>
        public TappBit OutOfSpecStatus
        {
            get
            {
                return GetBit(0, 16);
            }
        }

        /// <summary>
        /// Out of Spec Log of Bit :5
        /// </summary>
        public TappBit OutOfSpecLog
        {
            get
            {
                return GetBit(0, 32);
            }
        }

        /// <summary>
        /// Threshold#1 Status of Bit :6
        /// </summary>
        public TappBit Threshold1Status
        {
            get
            {
                return GetBit(0, 64);
            }
        }

        /// <summary>
        /// Threshold#1 Log of Bit :7
        /// </summary>
        public TappBit Threshold1Log
        {
            get
            {
                return GetBit(0, 128);
            }
        }

        /// <summary>
        /// Threshold#2 Status of Bit :8
        /// </summary>
        public TappBit Threshold2Status
        {
            get
            {
                // Bits 8-15 live in byte 1, so mask 1 here is bit 8.
                return GetBit(1, 1);
            }
        }

        /// <summary>
        /// Threshold#2 Log of Bit :9
        /// </summary>
        public TappBit Threshold2Log
        {
            get
            {
                return GetBit(1, 2);
            }
        }

        /// <summary>
        /// Power Limitation Status of Bit :10
        /// </summary>
        public TappBit PowerLimitationStatus
        {
            get
            {
                return GetBit(1, 4);
            }
        }

        /// <summary>
        /// Power Limitation Log of Bit :11
        /// </summary>
        public TappBit PowerLimitationLog
        {
            get
            {
                return GetBit(1, 8);
            }
        }

        /// <summary>
        /// Current Limit Status of Bit :12
        /// </summary>
        public TappBit CurrentLimitStatus
        {
            get
            {
                return GetBit(1, 16);
            }
        }

        /// <summary>
        /// Current Limit Log of Bit :13
        /// </summary>
        public TappBit CurrentLimitLog
        {
            get
            {
                return GetBit(1, 32);
            }
        }

        /// <summary>
        /// Cross Domain Limit Status of Bit :14
        /// </summary>
        public TappBit CrossDomainLimitStatus
        {
            get
            {
                // Bit 14 is 8 + 6, hence mask 64 in byte 1.
                return GetBit(1, 64);
            }
        }

        /// <summary>
        /// Cross Domain Limit Log of Bit :15
        /// </summary>
        public TappBit CrossDomainLimitLog
        {
            get
            {
                return GetBit(1, 128);
            }
        }

        /// <summary>
        /// Temperature of Bits : 16-22
        /// </summary>
        public byte Temperature
        {
            get
            {
                // Keeps bits 16-22 of the word and drops bit 23. Example: byte 2 = 0x9E gives
                // 0x1E, which is 30. The value is returned whether or not ReadingValid is set.
                return (byte)(_bytes[2] & 0x7F);
            }
        }

        /// <summary>
        /// Thermal Resolution of Bits : 27-30
        /// </summary>
        public byte Resolution
        {
            get
            {
                // Masks bits 3-6 of byte 3, which are word bits 27-30, then shifts them down to
                // the range 0-15. Example: byte 3 = 0x88 gives 0x08 >> 3 = 1.
                return (byte)((_bytes[3] & 0x78) >> 3);
            }
        }

        /// <summary>
        /// Reading/Temperature valid Status of Bit : 31
        /// </summary>
        public bool ReadingValid
        {
            get
            {
                // The top bit of byte 3 is word bit 31, so byte 3 = 0x88 makes this true. Bits
                // 24-26 of the word are read by no property.
                return (_bytes[3] & 0x80) != 0;
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("ThermalStatus");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true, so the closing brace is always preceded by a
            // space.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes all nineteen properties in declaration order, each as 'Name = value' separated by
        /// commas, using TappBit's ToString for the flags.
        /// </summary>
        private bool PrintMembers(StringBuilder builder)
        {
            builder.Append("MonitorStatus = ");
            builder.Append(MonitorStatus.ToString());
            builder.Append(", MonitorLog = ");
            builder.Append(MonitorLog.ToString());
            builder.Append(", ProchotStatus = ");
            builder.Append(ProchotStatus.ToString());
            builder.Append(", ProchotLog = ");
            builder.Append(ProchotLog.ToString());
            builder.Append(", OutOfSpecStatus = ");
            builder.Append(OutOfSpecStatus.ToString());
            builder.Append(", OutOfSpecLog = ");
            builder.Append(OutOfSpecLog.ToString());
            builder.Append(", Threshold1Status = ");
            builder.Append(Threshold1Status.ToString());
            builder.Append(", Threshold1Log = ");
            builder.Append(Threshold1Log.ToString());
            builder.Append(", Threshold2Status = ");
            builder.Append(Threshold2Status.ToString());
            builder.Append(", Threshold2Log = ");
            builder.Append(Threshold2Log.ToString());
            builder.Append(", PowerLimitationStatus = ");
            builder.Append(PowerLimitationStatus.ToString());
            builder.Append(", PowerLimitationLog = ");
            builder.Append(PowerLimitationLog.ToString());
            builder.Append(", CurrentLimitStatus = ");
            builder.Append(CurrentLimitStatus.ToString());
            builder.Append(", CurrentLimitLog = ");
            builder.Append(CurrentLimitLog.ToString());
            builder.Append(", CrossDomainLimitStatus = ");
            builder.Append(CrossDomainLimitStatus.ToString());
            builder.Append(", CrossDomainLimitLog = ");
            builder.Append(CrossDomainLimitLog.ToString());
            builder.Append(", Temperature = ");
            builder.Append(Temperature.ToString());
            builder.Append(", Resolution = ");
            builder.Append(Resolution.ToString());
            builder.Append(", ReadingValid = ");
            builder.Append(ReadingValid.ToString());
            return true;
        }

        public static bool operator !=(ThermalStatus left, ThermalStatus right) => !(left == right);

        public static bool operator ==(ThermalStatus left, ThermalStatus right) => left.Equals(right);

        public override int GetHashCode()
        {
            // The default comparer for byte[] hashes by reference, so matching contents in
            // separate arrays do not in general give matching hashes.
            return EqualityComparer<byte[]>.Default.GetHashCode(_bytes);
        }

        public override bool Equals(object? obj)
        {
            return obj is ThermalStatus && Equals((ThermalStatus)obj);
        }

        public bool Equals(ThermalStatus other)
        {
            // Two ThermalStatus values are equal only when they wrap the very same array; a copy
            // with identical bytes compares unequal.
            return EqualityComparer<byte[]>.Default.Equals(_bytes, other._bytes);
        }
    }
}
