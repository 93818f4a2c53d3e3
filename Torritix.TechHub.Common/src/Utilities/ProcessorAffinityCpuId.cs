using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Common.Utilities;

public class ArchitectureNotSupportedException : NotSupportedException
{
    public ArchitectureNotSupportedException(string msg) : base(msg) { }
}

public class CpuNotSupportedException : NotSupportedException
{
    public CpuNotSupportedException(string msg) : base(msg) { }
}

/// <summary>
/// Reads vendor, brand, family, model, stepping and APIC-based socket, core and thread numbers for
/// the processor the calling thread runs on.
/// </summary>
internal static class CpuId
{
    private const uint CPUID_BASE     = 0x00000000;
    private const uint CPUID_EXT_BASE = 0x80000000;

    /// <summary>
    /// Call to `cpuid` instruction is wrapped in a machine code thunk
    /// for using `cpuid` function from CLR (managed) without inlined
    /// assembly
    /// </summary>
    /// <remarks>64bit only. For 32-bit CLR it's impossible by definition
    /// (because Intel and AMD has separate 64-bit flavor for their
    /// processors) </remarks>
    private static readonly byte[] CPUID_WINDOWS_64 = new byte[] 
    {
        0x48, 0x89, 0x5C, 0x24, 0x08,       // mov [rsp + 8], rbx

        0x8B, 0xC1,                         // mov eax, ecx
        0x8B, 0xCA,                         // mov ecx, edx
        0x0F, 0xA2,                         // cpuid

        0x41, 0x89, 0x00,                   // mov [r8], eax

        0x48, 0x8B, 0x44, 0x24, 0x28,       // mov rax, [rsp + 0x28]
        0x41, 0x89, 0x19,                   // mov [r9], ebx

        0x48, 0x8B, 0x5C, 0x24, 0x08,       // mov rbx, [rsp + 8]
        0x89, 0x08,                         // mov [rax], ecx

        0x48, 0x8B, 0x44, 0x24, 0x30,       // mov rax, [rsp + 0x30]
        0x89, 0x10,                         // mov [rax], edx

        0xC3,                               // ret
    };

    /// <summary>
    /// On x64 there is one calling convention, so the first four arguments go in ecx, edx, r8 and
    /// r9 and the last two on the stack, as the thunk expects.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate bool CpuidDelegate(uint index, uint ecxValue, out uint eax, out uint ebx, out uint ecx, out uint edx);

    public record CpuIdInfo(
        string Brand,
        uint FamilyId, uint ModelId, uint Stepping,
        string CoreType,
        uint SocketId, uint CoreId, uint ThreadId);

    /// <summary>
    /// The caller must pin the thread to one processor first, or the APIC id may come from any
    /// processor.
    /// </summary>
    public static CpuIdInfo ReadProcessorInfo()
    {
        if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
        {
            throw new ArchitectureNotSupportedException(
                $"{nameof(ReadProcessorInfo)}() only supports X64 architecture");
        }

        using var code =
            new MachineCode<CpuidDelegate>(CPUID_WINDOWS_64);

        code.Delegate(CPUID_BASE, 0, out uint maxBasicFunc, out _, out _, out _);

        // Leaf count is capped at 1024 so an implausible maximum leaf cannot make a huge array.
        uint qtyCpuIdReturns = Math.Min(maxBasicFunc + 1, 1024);

        // At least leaves 0 and 1 are needed for vendor and family data.
        if (qtyCpuIdReturns <= 1)
        {
            throw new Exception($"invalid CPUID data");
        }

        // load info from all basic CPUID functions
        (uint eax, uint ebx, uint ecx, uint edx)[] cpuIdReturns = new (uint, uint, uint, uint)[qtyCpuIdReturns];
        for (uint i = 0; i < qtyCpuIdReturns; i++)
        {
            code.Delegate(i, 0,
                          out cpuIdReturns[i].eax, out cpuIdReturns[i].ebx,
                          out cpuIdReturns[i].ecx, out cpuIdReturns[i].edx);
        }

        // number of extended CPUID functions
        code.Delegate(CPUID_EXT_BASE, 0, out maxBasicFunc, out _, out _, out _);

        // If the extended maximum is below 0x80000000 the subtraction wraps and the cap of 1024
        // applies.
        uint extCpuIdQty = Math.Min(maxBasicFunc - CPUID_EXT_BASE + 1, 1024);

        // convert reg (uint32) value into char[4]
        static void AppendChars(StringBuilder sb, uint reg)
        {
            // little endian
            for (int rc = 0; rc < 32; rc += 8)
            {
                sb.Append((char)((reg >> rc) & 0xFF));
            }
        }

        // function for counting log2, i.e. 1 bit per step
        static uint Log2(ulong rw)
        {
            // Returns the bits needed to hold rw distinct values: ceil(log2(rw)). For example, 6
            // gives 3, 8 gives 3, 1 gives 0.
            if (rw == 0)
            {
                return 0;
            }

            rw--;

            uint add = 0;

            while (rw > 0)
            {
                rw >>= 1;
                add++;
            }

            return add;
        }

        StringBuilder strBuilder = new StringBuilder();

        // The vendor string is stored in the order ebx, edx, ecx.
        AppendChars(strBuilder, cpuIdReturns[0].ebx);
        AppendChars(strBuilder, cpuIdReturns[0].edx);
        AppendChars(strBuilder, cpuIdReturns[0].ecx);

        // vendor
        string vendor = strBuilder.ToString();

        // combine family fields
        uint familyId =
            ((cpuIdReturns[1].eax & 0x0FF0_0000) >> 20) +
            ((cpuIdReturns[1].eax &        0xF00) >> 8);
        
        // combine model fields
        uint modelId = 
            ((cpuIdReturns[1].eax & 0x00F_0000) >> 12) +
            ((cpuIdReturns[1].eax &       0x00F0) >> 4);

        // stepping
        uint stepping = cpuIdReturns[1].eax & 0x0F;

        // apic id
        uint apicId = (cpuIdReturns[1].ebx >> 24) & 0xFF;

        // core type flags
        string coreType = "Core";

        string brand = null;

        // Brand string needs leaves 0x80000002 to 0x80000004; leaf 0 slots are reused as scratch
        // since vendor is already read.
        if (extCpuIdQty > 4)
        {
            strBuilder.Clear();

            for (uint i = 2; i <= 4; i++)
            {
                code.Delegate(CPUID_EXT_BASE + i, 0,
                              out cpuIdReturns[0].eax, out cpuIdReturns[0].ebx,
                              out cpuIdReturns[0].ecx, out cpuIdReturns[0].edx);

                AppendChars(strBuilder, cpuIdReturns[0].eax);
                AppendChars(strBuilder, cpuIdReturns[0].ebx);
                AppendChars(strBuilder, cpuIdReturns[0].ecx);
                AppendChars(strBuilder, cpuIdReturns[0].edx);
            }

            // Padding nulls become spaces and are trimmed from both ends.
            brand = strBuilder.Replace('\0', ' ').ToString().Trim();
        }

        int perCoreBits;
        uint apicIdLogicalCoreCount;
        uint perCoreThreadBits;
        uint threadBits;

        switch (vendor)
        {
            case "GenuineIntel":
                apicIdLogicalCoreCount = (cpuIdReturns[1].ebx >> 16) & 0xFF;
                // Field in leaf 4 eax bits 26..31 holds cores per package minus one; without leaf
                // 4 one core is assumed.
                perCoreBits = qtyCpuIdReturns < 4 ? 1 : (int)((cpuIdReturns[4].eax >> 26) & 0x3F) + 1;

                // Example: 16 logical ids and 8 cores give 2 per core, so 1 thread bit and 3 core
                // bits.
                perCoreThreadBits = Log2(apicIdLogicalCoreCount / (uint)perCoreBits);
                threadBits = Log2((uint)perCoreBits);

                if (qtyCpuIdReturns > 7 &&      // CPUID[7][0] supported
                    ((cpuIdReturns[7].edx >> 15) & 1) == 1 &&   // hybrid cpu
                    qtyCpuIdReturns > 26)       // CPUID[26][0] supported
                {
                    // Core type is the top byte of leaf 26 eax.
                    uint eax26 = cpuIdReturns[26].eax >> 24;

                    coreType =
                        eax26 == 0x40
                            ? "P-Core"
                            : eax26 == 0x20
                                ? "E-Core"
                                : "Core";
                }
                break;

            case "AuthenticAMD":
                if (familyId is 0x17 or 0x19)               // for Zen
                {
                    if (extCpuIdQty <= 30)
                    {
                        throw new Exception("invalid extended CPUID data");
                    }

                    // Leaf 0x80000008 ecx bits 12..15 give the APIC id bits used for cores.
                    code.Delegate(CPUID_EXT_BASE + 0x08, 0, out _, out _, out uint ecx8, out _);
                    threadBits = (ecx8 >> 12) & 0xF;

                    code.Delegate(CPUID_EXT_BASE + 0x1E, 0, out _, out uint ebx1E, out _, out _);
                    // Leaf 0x8000001E ebx bits 8..15 hold threads per core minus one.
                    perCoreThreadBits = Log2(((ebx1E >> 8) & 0xFF) + 1);
                }
                else
                {
                    uint coreCount = 1;

                    if (extCpuIdQty > 8)
                    {
                        code.Delegate(CPUID_EXT_BASE + 0x08, 0, out _, out _, out uint ecx8, out _);
                        coreCount = (ecx8 & 0xFF) + 1;
                    }

                    threadBits = Log2(coreCount);
                    perCoreThreadBits = 0;
                }
                break;

            default:
                throw new CpuNotSupportedException($"CPU of vendor '{vendor}' is not supported");
        }

        // APIC id is split as socket | core | thread from high bits to low. For example, id 13
        // with 3 core bits and 1 thread bit gives socket 1, core 2, thread 1.
        uint socketId = apicId >> (int)(threadBits + perCoreThreadBits);
        uint coreId = (apicId >> (int)perCoreThreadBits) - (socketId << (int)threadBits);
        uint threadId = apicId - (socketId << (int)(threadBits + perCoreThreadBits))
                        - (coreId << (int)perCoreThreadBits);

        return new CpuIdInfo(brand, familyId, modelId, stepping, coreType, socketId, coreId, threadId);
    }

}
