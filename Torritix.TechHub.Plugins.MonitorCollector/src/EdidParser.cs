using System;
using System.Linq;
using System.Text;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// EDID (Extended Display Identification Data) is a data structure provided by a display device
    /// to describe its capabilities to a graphics device.
    /// This class takes a bytes array that contains EDID binary raw data and parses it into human readable/accessible data.!--
    /// It is implemented under: https://en.wikipedia.org/wiki/Extended_Display_Identification_Data.
    /// </summary>
    public sealed class EdidParser
    {
        #region EDID binary array Tag definition

        static class TimingDescriptorConstants
        {
            /// <summary>
            /// Each of the four 18-byte descriptors starts at offset 54, so they cover bytes 54 to
            /// 125.
            /// </summary>
            public const int BlockSize = 18;
            public const int NumberOfBlock = 4;
            public const int StartOffset = 54;
            /// <summary>
            /// 13 text bytes follow the 5-byte tag header: 18 - 5 = 13.
            /// </summary>
            public const int DataLen = (BlockSize - 5);
        }

        /// <summary>
        /// Used to turn the millimetre diagonal into inches, for example 527 x 296 mm gives about
        /// 604.4 mm, which is about 23.8 inches.
        /// </summary>
        const double MillimetersPerInch = 25.4f; // The number of millimeters in an inch.        
        const int ServiceTagLength = 7; // service tag length 

        /// <summary>
        /// EDID tag for displayname
        /// offset (2-5)
        /// Tag value 0x000000fc00h is Display name value tag
        /// it is used to find the displayname from timing description
        /// </summary>
        static readonly byte[] _modelNameTag = { 0x00, 0x00, 0x00, 0xfc, 0x00 };

        /// <summary>
        /// EDID tag for vendordata
        /// offset (2-5)
        /// Tag value 0x000000fe00h is vendor data description tag
        /// it is used to find the vendordata from timing description 
        /// </summary>
        static readonly byte[] _vendorDataTag = { 0x00, 0x00, 0x00, 0xfe, 0x00 };

        /// <summary>
        /// EDID tag for serial number
        /// offset (2-5)
        /// Tag value 0x000000ff00h is monitor serial number tag
        /// it is used to find the monitor serial from EDID
        /// </summary>
        static readonly byte[] _serialTag = { 0x00, 0x00, 0x00, 0xff, 0x00 };

        #endregion

        #region Private Members

        // EDID (Extended Display Identification Data) binary array
        readonly byte[] _edid;

        // offset to EISA torritix monitor ID
        const int OffsetToEISA = 8;

        // Torritix Monitor's EISA ID in EDID
        static readonly byte[] _torritixEISAID = new byte[] { 0x10, 0xAC };

        #endregion

        /// <summary>
        /// Property DiagonalInInches.
        /// </summary>
        /// <returns> Diagonal in inches.</returns>
        /// 
        double? _diagonalInInches = null;
        /// <summary>
        /// Computed from the size in millimetres, even though EDID usually stores the physical size
        /// in centimetres. Cached after the first read.
        /// </summary>
        public double DiagonalInInches
        {
            get
            {
                if (_diagonalInInches == null)
                {
                    _diagonalInInches = Math.Sqrt((WidthInMillimeters * WidthInMillimeters) + (HeightInMillimeters * HeightInMillimeters)) / MillimetersPerInch;
                }

                return _diagonalInInches.Value;
            }
        }

        /// <summary>
        /// Property WidthInMillimeters.
        /// </summary>
        /// <returns> Width.</returns>
        int? _widthInMillimeters = null;
        public int WidthInMillimeters
        {
            get
            {
                if (_widthInMillimeters == null)
                {
                    // The upper 4 bits of byte 68 are bits 8-11 of the width and byte 66 holds the
                    // low 8 bits. For example 0x1 and 0x0F give 0x10F = 271.
                    _widthInMillimeters = ((_edid[68] & 0xF0) << 4) + _edid[66];
                }
                return _widthInMillimeters.Value;
            }
        }

        /// <summary>
        /// Property HeightInMillimeters.
        /// </summary>
        /// <returns> Height </returns>
        int? _heightInMillimeters = null;
        public int HeightInMillimeters
        {
            get
            {
                if (_heightInMillimeters == null)
                {
                    // The lower 4 bits of byte 68 are bits 8-11 of the height and byte 67 holds
                    // the low 8 bits.
                    _heightInMillimeters = ((_edid[68] & 0x0F) << 8) + _edid[67];
                }
                return _heightInMillimeters.Value;
            }
        }

        /// <summary>
        /// Property Serial.
        /// </summary>
        /// <returns> Monitor Serial </returns>
        string _serial = null;
        public string Serial
        {
            get
            {
                if (_serial == null)
                {
                    _serial = ParseTimingDescriptorBlock(_serialTag);
                }

                // An absent or whitespace-only serial is returned as an empty string, so
                // HasServiceTag never sees null.
                return string.IsNullOrWhiteSpace(_serial) ? string.Empty : _serial;
            }
        }

        /// <summary>
        /// Property HasServiceTag.
        /// </summary
        /// <returns> Monitor serial/service tag of the monitor.</returns>
        bool? _hasServiceTag = null;
        public bool HasServiceTag
        {
            get
            {
                if (_hasServiceTag == null)
                    _hasServiceTag = Serial.Length == ServiceTagLength;
                return _hasServiceTag.Value;
            }
        }

        /// <summary>
        /// Property VendorData.
        /// </summary>
        /// <returns> VendorData(Customized data) of the monitor.</returns>
        string _vendorData = null;
        public string VendorData
        {
            get
            {
                if (_vendorData == null)
                {
                    _vendorData = ParseTimingDescriptorBlock(_vendorDataTag);
                }

                return _vendorData;
            }
        }

        /// <summary>
        /// Property ModelName.
        /// </summary>
        /// <returns> name of then monitor.</returns>
        string _modelName = null;
        public string ModelName
        {
            get
            {
                if (_modelName == null)
                {
                    _modelName = ParseTimingDescriptorBlock(_modelNameTag);
                }

                return _modelName;
            }
        }

        /// <summary>
        /// Property IsTorritixMonitor.
        /// </summary>
        /// <returns> bool value true/false.</returns>
        bool? _isTorritixMonitor = null;
        public bool TorritixMonitor
        {
            get
            {
                if (_isTorritixMonitor == null)
                {
                    _isTorritixMonitor = IsTorritixMonitor();
                }

                return _isTorritixMonitor.Value;
            }
        }

        /// <summary>
        /// Checks to see if the Torritix EISA ID(ManufacturerID) is contained within the EDID.
        /// If it contains it is Torritix,Otherwise it is not Torritix.
        /// </summary>
        /// <returns> Bool value true/false.</returns>
        bool IsTorritixMonitor()
        {
            // Compares the raw bytes at offsets 8-9, the EDID manufacturer ID field, with the
            // fixed two-byte ID.
            return _edid.AsSpan().Slice(OffsetToEISA, _torritixEISAID.Length).SequenceEqual(_torritixEISAID);
        }

        /// <summary>
        /// Property EdidVersion.
        /// </summary>
        /// <returns> EdddVersion of the monitor.</returns>
        public Version EdidVersion
        {
            get
            {
                // Byte 18 is the EDID version and byte 19 the revision, for example 1 and 4 give
                // 1.4.
                return new Version(_edid[18], _edid[19]);
            }
        }

        /// <summary>
        /// Property ManufactureWeek.
        /// </summary>
        /// <returns> Manufacture date Week of the monitor.</returns>
        public uint ManufactureWeek
        {
            get
            {
                return _edid[16];
            }
        }

        /// <summary>
        /// Property ManufactureYear.
        /// </summary>
        /// <returns> Manufacture date Year of the monitor.</returns>
        public uint ManufactureYear
        {
            get
            {
                // The year is stored as an offset from 1990, for example 0x1E = 30 gives 2020.
                return (uint)_edid[17] + 1990;
            }
        }

        /// <summary>
        /// Property PreferredHorizontalActivePixels.
        /// </summary>
        /// <returns> PreferredHorizontalActivePixels of the monitor.</returns>
        uint PreferredHorizontalActivePixels
        {
            get
            {
                uint lower_byte = _edid[56];

                uint higher_bits = (uint)(ParseIntegerValue(58, 4, 4));

                // Joins the 4 high bits from byte 58 with the 8 low bits from byte 56, for example
                // high 0x7 and low 0x80 give 0x780 = 1920. The low part is padded to 8 digits so
                // that its leading zeros are kept.
                return Convert.ToUInt32(Convert.ToString(higher_bits, 2) + Convert.ToString(lower_byte, 2).PadLeft(8, '0'), 2);
            }
        }

        /// <summary>
        /// Property PreferredVerticalActivePixels.
        /// </summary>
        /// <returns> PreferredVerticalActivePixels of the monitor.</returns>
        uint PreferredVerticalActivePixels
        {
            get
            {
                uint lower_byte = _edid[59];

                uint higher_bits = (uint)(ParseIntegerValue(61, 4, 4));

                // Same join for the vertical size: the high nibble of byte 61 plus byte 59, for
                // example 0x4 and 0x38 give 0x438 = 1080.
                return Convert.ToUInt32(Convert.ToString(higher_bits, 2) + Convert.ToString(lower_byte, 2).PadLeft(8, '0'), 2);
            }
        }

        /// <summary>
        /// Property IsDigital.
        /// </summary>
        /// <returns> if the monitor is Digital => bool value true/false.</returns>
        public bool IsDigital
        {
            get { return GetFlag(20, 7); }
        }

        /// <summary>
        /// Property GammaValue.
        /// </summary>
        /// <returns> Gamma is a measure of perceived image intensity by the observer.</returns>
        public float? GammaValue
        {
            get
            {
                var rawGammaValue = _edid[23];
                var GammaDefaultValue = (byte)255;

                if (rawGammaValue == GammaDefaultValue)
                {
                    return null;
                }

                // The stored byte is (gamma x 100) - 100, for example 120 gives 2.2. A value of
                // 255 means gamma is defined elsewhere, so null is returned.
                return (rawGammaValue + 100f) / 100f;
            }
        }

        /// <summary>
        /// Property IsSuspendModeSupported.
        /// </summary>
        /// <returns> If the monitor is SuspendModeSupported => bool value true/false.</returns>
        public bool IsSuspendModeSupported
        {
            get { return GetFlag(24, 6); }
        }

        /// <summary>
        /// Property IsStandbyModeSupported.
        /// </summary>
        /// <returns> If the monitor is StandbyModeSupported => bool value true/false.</returns>
        public bool IsStandbyModeSupported
        {
            get { return GetFlag(24, 7); }
        }

        /// <summary>
        /// Property IsStandardsRGBColorSpace.
        /// </summary>
        /// <returns> If the monitor is StandardsRGBColorSpace => bool value true/false.</returns>
        public bool IsStandardSRgbColorSpace
        {
            get { return GetFlag(24, 2); }
        }

        /// <summary>
        /// Property IsPreferredTimingModeIncludesNativeInformation.
        /// </summary>
        /// <returns> If the monitor is PreferredTimingModeIncludesNativeInformation => bool value true/false.</returns>
        public bool IsPreferredTimingModeIncludesNativeInformation
        {
            get
            {
                // This bit is read only for EDID 1.3 and later; older versions always give false.
                return (EdidVersion >= new Version(1, 3)) && GetFlag(24, 1);
            }
        }

        /// <summary>
        /// Property IsActiveOffSupported.
        /// </summary>
        /// <returns> If the monitor is ActiveOffSupported => bool value true/false.</returns>
        public bool IsActiveOffSupported
        {
            get { return GetFlag(24, 5); }
        }

        /// <summary>
        /// Property GetManufacturedWeekYear.
        /// </summary>
        /// <returns> If Monitor WeekYear information is available, otherwise year information.</returns>
        public string ManufacturedWeekYear
        {
            get
            {
                // Week values outside 1-54 fall back to showing only the year.
                return (ManufactureWeek > 0 && ManufactureWeek < 55) ?
                        $"Week {ManufactureWeek}, Year {ManufactureYear}" :
                        $"Year {ManufactureYear}";
            }
        }

        /// <summary>
        /// Property ColorEncodingFormatCode.
        /// Each 8bit color channel supports 256 brightness levels, a total color depth of 16.7million.
        /// </summary>
        /// <returns> If the monitor is ColorEncodingFormatCode => bool value true/false.</returns>
        public ulong ColorEncodingFormatCode
        {
            // Two bits from bit 3 of byte 24, giving a value from 0 to 3.
            get { return ParseIntegerValue(24, 3, 2); }
        }

        /// <summary>
        /// If Monitor is a digital monitor - there are several possible transfer technologies that can apply.
        /// </summary>
        public ulong? DviStandardSupportCode
        {
            get {
                // Bits 0-3 of byte 20 have this meaning only for digital inputs; for analog inputs
                // the result is null.
                return IsDigital ? ParseIntegerValue(20, 0, 4) : null;
            }
        }

        /// <summary>
        /// If monitor is a digital monitor - its transfer technology describes color bit depth.
        /// </summary>
        public ulong? ColorBitDepthCode
        {
            get
            {
                // Bits 4-6 of byte 20 hold the digital colour depth code, from 0 to 7.
                return IsDigital ? ParseIntegerValue(20, 4, 3) : null;
            }
        }

        /// <summary>
        /// Property PreferredHorizontalVerticalPixels.
        /// </summary>
        /// <returns> PreferredHorizontalVerticalPixels,
        /// And the native resolution of the display device (usually the maximum resolution and refresh rate supported).</returns>
        public string PreferredHorizontalVerticalPixels
        {
            get
            {
                return $"{PreferredHorizontalActivePixels}x{PreferredVerticalActivePixels}";
            }
        }

        /// <summary>
        /// Property IsDisplayContinuousFrequency.
        /// </summary>
        /// <returns> If Display has continuous frequency. => bool value true/false.</returns>
        public bool IsDisplayContinuousFrequency
        {
            get { return GetFlag(24, 0); }
        }

        /// <summary>
        ///Constructor takes an Edid byte array as input.
        /// </summary>
        /// <returns></returns>
        public EdidParser(byte[] edid)
        {
            _edid = edid;
        }

        /// <summary>
        /// parse EDID structure tag.
        /// </summary>
        /// <param name="tagType">timing tag of edid struct</param>
        /// <returns>Property value related to specific tag.</returns>
        string ParseTimingDescriptorBlock(byte[] tagType)
        {
            // scan to find the offset of the specific tag in timing description block
            var offset = Enumerable.Range(0, TimingDescriptorConstants.NumberOfBlock).Select(i => (int?)(TimingDescriptorConstants.StartOffset + (i * TimingDescriptorConstants.BlockSize))).
                                    FirstOrDefault(i => _edid.AsSpan().Slice(i.Value, tagType.Length).SequenceEqual(tagType));
            if (offset == null)
            {
                return string.Empty;
            }

            // Reads the 13 text bytes after the header.
            string keyValue = string.Concat(Encoding.ASCII.GetChars(_edid.AsSpan().Slice(offset.Value + tagType.Length, TimingDescriptorConstants.DataLen).ToArray()));

            // EDID text ends at a line feed; what follows is padding.
            var index = keyValue.IndexOf('\n');
            if (index != -1)
            {
                keyValue = keyValue.Substring(0, index);
            }

            index = keyValue.IndexOf('\0');
            if (index != -1)
            {
                keyValue = keyValue.Substring(0, index);
            }
            // Any character that is not a letter or digit becomes '.', so the result is printable
            // and its length is unchanged.
            return string.Concat(keyValue.Select((c, index) => char.IsLetterOrDigit(c) ? c : '.').ToArray());
        }

        /// <summary>
        /// parse EDID structure tag.
        /// </summary>
        /// <param name="byteOffset">given input.</param>
        /// <param name="bitPosition">given input.</param>
        /// <returns>GetFlag value related to byte offset and Added bit position.</returns>
        bool GetFlag(int byteOffset, int bitPosition)
        {
            // Guards against a short array, but the comparison uses <, so an array whose length
            // equals byteOffset still reaches the index and throws.
            if (_edid == null || _edid.Length < byteOffset)
                return false;

            return ((_edid[byteOffset] >> bitPosition) & 0x01) != 0;
        }

        byte[] ReadBytes(int bytesOffset, int bytesCount)
        {
            byte[] readBytes = new byte[bytesCount];

            Array.Copy(_edid, bytesOffset, readBytes, 0, bytesCount);

            return readBytes;
        }

        ulong ParseIntegerValue(int bytesOffset, int bitsOffset, int bitCounts)
        {
            // With a bit offset of 8 or more, the byte offset is replaced rather than added to.
            if (bitsOffset >= 8)
            {
                bytesOffset = bitsOffset / 8;
                bitsOffset = bitsOffset % 8;
            }

            var value = ReadBytes(bytesOffset, (int)(Math.Ceiling((double)bitCounts / 8)));
            // Padded with zeros to 8 bytes so that both little-endian 32-bit reads succeed.
            Array.Resize(ref value, 8);

            uint dwordLow = BitConverter.ToUInt32(value, 0);
            uint dwordHi = BitConverter.ToUInt32(value, 4);

            ulong qword = (((ulong)dwordHi) << 32) | dwordLow;
            if (bitsOffset > 0)
            {
                qword = qword >> bitsOffset;
            }

            bitCounts = 64 - bitCounts;
            // The left and then right shift keep only the low bitCounts bits. For example, with
            // bitCounts 4 both shifts are by 60.
            qword = (qword << bitCounts) >> bitCounts;

            return qword;
        }
    }
}
