using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Represents an CPU processor architecture is not supported
    /// </summary>
    public class ArchitectureNotSupportedException : NotSupportedException
    {
        /// <summary>
        /// Initializes a new instance of the ArchitectureNotSupportedException class
        /// </summary>
        /// <param name="msg">Exception message</param>
        public ArchitectureNotSupportedException(string msg) : base(msg) { }
    }

    /// <summary>
    /// Represents an CPU vendor is not supported
    /// </summary>
    public class CpuNotSupportedException : NotSupportedException
    {
        /// <summary>
        /// Initializes a new instance of the CpuNotSupportedException class
        /// </summary>
        /// <param name="msg">Exception message</param>
        public CpuNotSupportedException(string msg) : base(msg) { }
    }

    /// <summary>
    /// This class declare the CPU ID at runtime and get the processor information
    /// </summary>
    internal static class CpuId
    {
        #region Read CPU info

        /// <summary>
        /// Gets the processor info from local machine
        /// </summary>
        /// <returns>Processor info</returns>
        public static CpuIdInfo ReadProcessorInfo()
        {
            // Each register carries four ASCII characters, lowest byte first; e.g. 0x756E6547
            // appends "Genu".
            void AppendChars(StringBuilder sb, uint reg)
            {
                // CPUID returns data in a little-endian char[4] style format.
                // Each register contains four ASCII characters (1 byte per character).
                // So first character of a register is the least significant byte.
                // So to read a register value correctly, we need to start a loop from the rightmost byte and right shift result by 8 in each iteration.
                for (var i = 0; i < 32; i += 8)
                {
                    sb.Append((char)(reg >> i & 0xFF));
                }
            }

            // Get Log2
            uint Log2(ulong x)
            {
                // Returns the ceiling of log2: Log2(1)=0, Log2(2)=1, Log2(3)=2, Log2(4)=2,
                // Log2(5)=3; zero maps to 0.
                if (x == 0)
                {
                    return 0;
                }

                x -= 1;

                var result = 0u;
                while (x > 0)
                {
                    x >>= 1;
                    result++;
                }
                return result;
            }

            // The code bytes follow the x64 Windows calling convention and cannot run under any
            // other process architecture.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                throw new ArchitectureNotSupportedException(nameof(ReadProcessorInfo) + "() only supports X64 architecture");
            }

            using (var r = new MachineCode<CpuidDelegate>(CPUID_WINDOWS_64))
            {
                r.Delegate!(0, 0, out var eax, out var ebx, out var ecx, out var edx);
                // Leaf 0 EAX holds the highest standard leaf; adding 1 gives the leaf count,
                // capped at 1024 to bound the table size.
                var max_id = Math.Min(eax + 1, 1024);
                if (max_id <= 1)
                {
                    throw new Exception("invalid CPUID data");
                }


                // All standard leaves are read with subleaf 0, so regs[n] holds leaf n.
                var regs = new (uint eax, uint ebx, uint ecx, uint edx)[max_id];
                for (uint i = 0; i < max_id; i++)
                {
                    r.Delegate(i, 0, out regs[i].eax, out regs[i].ebx, out regs[i].ecx, out regs[i].edx);
                }

                r.Delegate(CPUID_EXT_BASE, 0, out eax, out ebx, out ecx, out edx);
                var max_ext_id = eax;
                // Unsigned arithmetic: if the extended maximum is below the base the subtraction
                // wraps and the result is then capped at 1024.
                var max_ext_n = Math.Min(max_ext_id - CPUID_EXT_BASE + 1, 1024);

                // read vendor string
                var vendor_string_sb = new StringBuilder();
                // The vendor string is stored in the order EBX, EDX, ECX, not in register order.
                AppendChars(vendor_string_sb, regs[0].ebx);
                AppendChars(vendor_string_sb, regs[0].edx);
                AppendChars(vendor_string_sb, regs[0].ecx);
                var vendor_string = vendor_string_sb.ToString();

                // read family, model, stepping from eax
                var family_id = ((regs[1].eax & 0xFF00000) >> 20) + ((regs[1].eax & 0xF00) >> 8);
                var model_id = ((regs[1].eax & 0xF0000) >> 12) + ((regs[1].eax & 0xF0) >> 4);
                var stepping = regs[1].eax & 0xF;

                // read sockets/cores/threads
                var thread_id = regs[1].ebx >> 24 & 0xFF;

                // read brand
                var brand = "Core";

                string? cpu_brand = null;
                // The brand string lives in extended leaves 2 through 4, each supplying sixteen
                // characters; padding NULs become spaces and are trimmed.
                if (max_ext_n > 4)
                {
                    vendor_string_sb.Clear();
                    for (uint i = 2; i <= 4; i++)
                    {
                        r.Delegate(CPUID_EXT_BASE + i, 0, out eax, out ebx, out ecx, out edx);
                        AppendChars(vendor_string_sb, eax);
                        AppendChars(vendor_string_sb, ebx);
                        AppendChars(vendor_string_sb, ecx);
                        AppendChars(vendor_string_sb, edx);
                    }

                    cpu_brand = vendor_string_sb.Replace('\0', ' ').ToString().Trim();
                }

                uint cores_per_package;
                uint smt_mask_width;
                uint num_cores_for_smt_mask;
                switch (vendor_string)
                {
                    case "GenuineIntel":
                        {
                            // EBX bits 23..16 of leaf 1 give the logical processor count; leaf 4
                            // EAX bits 31..26 plus one give the core count.
                            cores_per_package = (regs[1].ebx >> 16) & 0xFF;
                            // The unsigned right shift means a set top bit cannot sign-extend
                            // before masking.
                            var threads_per_package = max_id >= 4 ? (uint)(((int)regs[4].eax >>> 26 & 0x3F) + 1) : 1u;

                            // Integer division: e.g. 16 logical over 8 cores gives 2, so the SMT
                            // field is one bit wide.
                            var smt_width = cores_per_package / threads_per_package;
                            smt_mask_width = Log2(smt_width);

                            num_cores_for_smt_mask = Log2(threads_per_package);

                            brand = cpu_brand switch
                            {
                                _ when max_id > 7 && (regs[7].edx >> 15 & 0x1) == 0x1 && max_id > 26 => (regs[26].eax >> 24 & 0xFF) switch
                                {
                                    0x40 => "P-Core",
                                    0x20 => "E-Core",
                                    _ => "Core"
                                },
                                _ => "Core",
                            };
                            break;
                        }
                    case "AuthenticAMD":
                        if (family_id is 0x17 or 0x19)
                        {
                            // Leaf 0x8000001E is read below, so at least 31 extended leaves must
                            // exist.
                            if (max_ext_n <= 30)
                            {
                                throw new Exception("invalid extended CPUID data");
                            }

                            r.Delegate(CPUID_EXT_BASE + 8, 0, out eax, out ebx, out ecx, out edx);
                            // ECX bits 15..12 of leaf 0x80000008 give the width of the core field
                            // of the APIC ID.
                            var mask_width = (ecx >> 12) & 0xF;

                            r.Delegate(CPUID_EXT_BASE + 0x1E, 0, out eax, out ebx, out ecx, out edx);
                            // EBX bits 15..8 of leaf 0x8000001E hold threads per compute unit
                            // minus one.
                            var threads_per_compute_unit = ((ebx >> 8) & 0xFF) + 1;

                            num_cores_for_smt_mask = mask_width;
                            smt_mask_width = Log2(threads_per_compute_unit);
                        }
                        else
                        {
                            var threads_per_package = 1u;
                            if (max_ext_n > 8)
                            {
                                r.Delegate(CPUID_EXT_BASE + 8, 0, out eax, out ebx, out ecx, out edx);
                                // ECX bits 7..0 of leaf 0x80000008 hold the logical processor
                                // count minus one.
                                threads_per_package = (ecx & 0xFF) + 1u;
                            }

                            num_cores_for_smt_mask = Log2(threads_per_package);
                            smt_mask_width = 0;
                        }
                        break;
                    default:
                        throw new CpuNotSupportedException("CPU of vendor '" + vendor_string + "' is not supported");
                }

                // The initial APIC ID is split as package | core | thread from high bits to low.
                // E.g. ID 13 with a 2-bit core field and a 1-bit SMT field gives package 1, core
                // 2, thread 1.
                var package_id = thread_id >> (int)(num_cores_for_smt_mask + smt_mask_width);

                var core_id = (thread_id >> (int)smt_mask_width) - (package_id << (int)num_cores_for_smt_mask);
                var thread_id_final = thread_id - (package_id << (int)(num_cores_for_smt_mask + smt_mask_width)) - (core_id << (int)smt_mask_width);

                return new(cpu_brand, family_id, model_id, stepping, brand, package_id, core_id, thread_id_final);
            }
        }
        #endregion

        /// <summary>
        /// The signature matches the code bytes: the first four arguments arrive in RCX, RDX, R8
        /// and R9, and the last two out pointers are read from the stack at [rsp+0x28] and
        /// [rsp+0x30].
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate bool CpuidDelegate(
            uint index,
            uint ecxValue,
            out uint eax,
            out uint ebx,
            out uint ecx,
            out uint edx
        );

        const uint CPUID_BASE = 0;
        const uint CPUID_EXT_BASE = 0x80000000;

        /// <summary>
        /// RBX is saved to the home slot and restored before returning, since CPUID overwrites it
        /// and the calling convention requires its value to be preserved.
        /// </summary>
        private readonly static byte[] CPUID_WINDOWS_64 = [
            0x48, 0x89, 0x5c, 0x24, 0x08, // mov    QWORD PTR [rsp+0x8], rbx
            0x8B, 0xC1, 0x8B, 0xCA, 0x0F, 0xA2, // mov   eax, ecx  mov   ecx, edx   cpuid
            0x41, 0x89, 0x00, // mov    DWORD PTR [r8], eax
            0x48, 0x8b, 0x44, 0x24, 0x28, //  mov    rax, QWORD PTR [rsp+0x28]
            0x41, 0x89, 0x19, // mov    DWORD PTR [r9], ebx
            0x48, 0x8b, 0x5c, 0x24, 0x08, // mov    rbx, QWORD PTR [rsp+0x8]
            0x89, 0x08, // mov    DWORD PTR [rax], ecx
            0x48, 0x8b, 0x44, 0x24, 0x30, // mov    rax, QWORD PTR [rsp+0x30]
            0x89, 0x10, // mov    DWORD PTR [rax], edx
            0xc3
        ];

        /// <summary>
        /// Represents the info of a CPU
        /// </summary>
        public record CpuIdInfo(string? Brand, uint FamilyId, uint ModelId, uint Stepping, string CoreType, uint SocketId, uint CoreId, uint ThreadId);
    }
}
