using System.Runtime.InteropServices;
using static PInvoke.Kernel32;

namespace Torritix.TechHub.Common.Utilities;

/// <summary>
/// Wraps a byte array of machine code in executable memory and exposes it as a delegate of type T;
/// the memory lives until Dispose, so the delegate must not be called after that.
/// </summary>
public class MachineCode<T> : IDisposable where T : class
{
    private nint   _codeBuffer;
    public  T      Delegate;

    public MachineCode(byte[] asm)
    {
        if (asm == null)
        {
            throw new ArgumentException(nameof(asm));
        }

        // Memory is committed with execute, read and write rights so the copied bytes can be run
        // directly.
        _codeBuffer = VirtualAlloc(IntPtr.Zero,
                                   (nuint)asm.Length,
                                   AllocationType.MEM_COMMIT | AllocationType.MEM_RESERVE,
                                   MemoryProtection.PAGE_EXECUTE_READWRITE);

        if (_codeBuffer == IntPtr.Zero)
        {
            throw new Exception("failed to VirtualAlloc");
        }

        Marshal.Copy(asm,
                     0,
                     _codeBuffer,
                     asm.Length);

        Delegate = Marshal.GetDelegateForFunctionPointer(_codeBuffer, typeof(T)) as T;

        if (Delegate == null)
        {
            throw new ArgumentException(nameof(Delegate));
        }
    }

    public void Dispose()
    {
        if (_codeBuffer != IntPtr.Zero)
        {
            // With MEM_RELEASE the size must be zero; the whole region reserved by VirtualAlloc is
            // freed.
            VirtualFree(_codeBuffer,
                        UIntPtr.Zero,
                        FreeType.MEM_RELEASE);

            // Clearing the pointer makes a second Dispose a no-op.
            _codeBuffer = IntPtr.Zero;
        }
    }
}
