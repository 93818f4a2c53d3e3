using Torritix.TechHub.Sdk.Common.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Holds EAX..EDX as 8-bit halves plus upper 16-bit words, exposed as dword (D), word (W) and
    /// byte (H) views over the same fields, along with optional transfer-buffer settings.
    /// </summary>
    public class Regs : IByteRegs, IRealWordRegs, IDWordRegs, System.ICloneable
    {
        public const uint RegsTransferBufferSize = 64;

        // these are placed in order such that the lower 8bits comes first which is compliant to spec.
        // keep in mind that not all CPU architectures adopt x86-64. in fact, some uses opposite endians.
        private byte _al;
        private byte _ah;
        private byte _bl;
        private byte _bh;
        private byte _cl;
        private byte _ch;
        private byte _dl;
        private byte _dh;

        // same rule applies to higher bits in x64 even though register might be C-liked struct placing
        // the lower address before higher address in memory stack.
        private ushort _axh;
        private ushort _bxh;
        private ushort _cxh;
        private ushort _dxh;

        public object Clone()
        {
            // The transfer buffer is copied into a new array so the clone and the original do not
            // share buffer contents.
            return new Regs
            {
                _al = _al,
                _ah = _ah,
                _bl = _bl,
                _bh = _bh,
                _cl = _cl,
                _ch = _ch,
                _dl = _dl,
                _dh = _dh,
                _axh = _axh,
                _bxh = _bxh,
                _cxh = _cxh,
                _dxh = _dxh,
                UseTransferBuffer    = UseTransferBuffer,
                TransferBufferSize   = TransferBufferSize,
                TransferBuffer       = TransferBuffer != null ? (byte[])TransferBuffer.Clone() : null
            };
        }

        /// <summary>
        /// Builds h:l as a ushort on any byte order, e.g. h 0xF8 and l 0x02 gives 0xF802.
        /// </summary>
        private static ushort UInt8ToUInt16(byte h, byte l)
        {
            if (BitConverter.IsLittleEndian)
            {
                return BitConverter.ToUInt16(new byte[] { l, h }, 0);
            }
            else
            {
                return BitConverter.ToUInt16(new byte[] { h, l }, 0);
            }
        }

        private static byte[] UInt16ToUInt8(ushort s)
        {
            // result is local architecture compliant
            return BitConverter.GetBytes(s);
        }

        private static ushort[] UInt32ToUInt16(uint i)
        {
            // Returns {low word, high word} on a little-endian host, e.g. 0x12345678 gives
            // {0x5678, 0x1234}.
            return new ushort[] { (ushort) BitConverter.ToInt16(BitConverter.GetBytes(i), 0),
                                  (ushort) BitConverter.ToInt16(BitConverter.GetBytes(i), 2) };
        }


        private static uint UInt16ToUInt32(ushort sh, ushort sl)
        {
            // Implementation note
            // Use the algorithm for specific architecture since the current architecture required is x86-64
            // reference: https://learn.microsoft.com/en-us/cpp/build/x64-software-conventions?view=msvc-170
            // The memory address is assumed to satisfy 16-byte aligned boundary according to the first
            // deduction in that page
            // reference: https://en.algorithmica.org/hpc/architecture/memory/#conventions
            // modern CPU reads from memory by default with 64-byte chunk granularity for both x86 and ASIC
            // algorithms, which, as a result, make 16-byte aligned boundary access efficient

            return BitConverter.ToUInt32([..BitConverter.GetBytes(sl), ..BitConverter.GetBytes(sh)], 0);

        }

        /// VC++ ordering. AX is the lower half of the 32bit EAX followed by AH, AL; BX is the lower half of the 32bit EBX followed by BH, BL;  CX is the lower half of the 32bit ECX followed by CH, CL; DX is the lower half of the 32bit EDX followed by DH, DL
        /// Note that:
        ///     EAX is 32 bit 0xAnAnAnAn where n represents nibble and A represents byte
        ///     AX is 16 bit 0xAAAA
        ///     AH is  8 bit  0xAA
        ///     AL is  8 bit  0xAA
        /// Additionally, the CPU is frequently little-endian.  This means that, for example, if AH = 0xF8 and AL = 0x02, they would appear
        /// in memory as AL, AH making a 16 bit integer AX of 0xF802.  Without understanding where we are going on machines where endianness
        /// is affected, it is not (99%) wrong how this is laid out.
        /// 
        /// This was changed to AH as the upper half of AX because above this comment, the AX/AL were defined in reverse order
        /// so access to AX while still accessing AH and AL independently looked like AH was below AL.  This confused a number of teams so now
        /// the AH/AL and such are defined in reverse order to provide compatibility across the Regs members.

        /// <summary>
        /// Interface to access EAX, EBX, ECX, EDX
        /// </summary>
        uint IDWordRegs.Eax
        {
            get
            {
                // The low word is read through W.Ax, so EAX always reflects the current AL and AH
                // bytes.
                return UInt16ToUInt32(_axh, W.Ax);
            }

            set
            {
                var values = UInt32ToUInt16(value);
                // Writing EAX replaces AL, AH and the upper word together.
                W.Ax = values[0];
                _axh = values[1];
            }
        }

        uint IDWordRegs.Ebx
        {
            get
            {
                return UInt16ToUInt32(_bxh, W.Bx);
            }

            set
            {
                var values = UInt32ToUInt16(value);
                W.Bx = values[0];
                _bxh = values[1];
            }
        }

        uint IDWordRegs.Ecx
        {
            get
            {
                return UInt16ToUInt32(_cxh, W.Cx);
            }

            set
            {
                var values = UInt32ToUInt16(value);
                W.Cx = values[0];
                _cxh = values[1];
            }
        }

        uint IDWordRegs.Edx
        {
            get
            {
                return UInt16ToUInt32(_dxh, W.Dx);
            }

            set
            {
                var values = UInt32ToUInt16(value);
                W.Dx = values[0];
                _dxh = values[1];
            }
        }

        /// <summary>
        /// Interface to access AX, BX, CX, DX
        /// </summary>
        /// Since the endianness are compliant to specification, there is no need to worry about how
        /// compilers store data into memory. Just name them and get data as expected.
        ushort IRealWordRegs.Ax
        {
            get
            {
                return UInt8ToUInt16(_ah, _al);
            }

            set
            {
                // GetBytes follows host byte order, so index 0 is the low byte only on
                // little-endian hosts.
                var pair = UInt16ToUInt8(value);
                _al = pair[0];
                _ah = pair[1];
            }
        }

        ushort IRealWordRegs.Bx
        {
            get
            {
                return UInt8ToUInt16(_bh, _bl);
            }

            set
            {
                var pair = UInt16ToUInt8(value);
                _bl = pair[0];
                _bh = pair[1];
            }
        }

        ushort IRealWordRegs.Cx
        {
            get
            {
                return UInt8ToUInt16(_ch, _cl);
            }

            set
            {
                var pair = UInt16ToUInt8(value);
                _cl = pair[0];
                _ch = pair[1];
            }
        }

        ushort IRealWordRegs.Dx
        {
            get
            {
                return UInt8ToUInt16(_dh, _dl);
            }

            set
            {
                var pair = UInt16ToUInt8(value);
                _dl = pair[0];
                _dh = pair[1];
            }
        }

        /// <summary>
        /// Interface to access AL, AH, BL, BH, CL, CH, DL, DH
        /// </summary>
        byte IByteRegs.Al
        {
            get
            {
                return _al;
            }

            set
            {
                _al = value;
            }
        }

        byte IByteRegs.Ah
        {
            get
            {
                return _ah;
            }

            set
            {
                _ah = value;
            }
        }

        byte IByteRegs.Bl
        {
            get
            {
                return _bl;
            }

            set
            {
                _bl = value;
            }
        }

        byte IByteRegs.Bh
        {
            get
            {
                return _bh;
            }

            set
            {
                _bh = value;
            }
        }

        byte IByteRegs.Cl
        {
            get
            {
                return _cl;
            }

            set
            {
                _cl = value;
            }
        }

        byte IByteRegs.Ch
        {
            get
            {
                return _ch;
            }

            set
            {
                _ch = value;
            }
        }

        byte IByteRegs.Dl
        {
            get
            {
                return _dl;
            }

            set
            {
                _dl = value;
            }
        }

        byte IByteRegs.Dh
        {
            get
            {
                return _dh;
            }

            set
            {
                _dh = value;
            }
        }

        /// <summary>
        /// D, W and H all return this instance, so a write through any one view is seen through the
        /// others.
        /// </summary>
        public IDWordRegs D
        {
            get { return this; }
        }

        public IRealWordRegs W
        {
            get { return this; }
        }

        public IByteRegs H
        {
            get { return this; }
        }

        public bool UseTransferBuffer
        {
            get; set;
        }

        public byte[] TransferBuffer
        {
            get; set;
        }

        public uint TransferBufferSize
        {
            // Defaults to 64 bytes; setting TransferBuffer does not change this size.
            get; set;
        } = RegsTransferBufferSize;

    }
}
