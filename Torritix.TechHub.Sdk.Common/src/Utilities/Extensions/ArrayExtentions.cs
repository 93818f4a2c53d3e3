using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class ArrayExtentions
{
    /// <summary>Marshals data from a byte[] to a Structure of type T.</summary>
    /// <typeparam name='T'>The Type T</typeparam>
    /// <param name='bytes'>The byte[] containing the data that will be marshaled.</param>
    /// <returns>A structure of type T containing the data that was in <paramref name='bytes'/> .</returns>
    /// <exception cref='System.ArgumentException'>
    /// Thrown when:
    /// <paramref name='bytes'/> is null, <br/>
    /// <paramref name='bytes'/> length differs from Marshal.SizeOf(typeof (T))
    /// </exception>
    public static T ByteArrayToStructure<T>(this byte[] bytes) where T : struct
    {
        if (bytes == null || bytes.Length != Marshal.SizeOf(typeof(T)))
            throw new ArgumentException("Invalid byte array");
            
        // Pinned so the GC cannot move the array while PtrToStructure reads from its address.
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

        // The handle is freed on every exit, including when PtrToStructure throws.
        using var _ = new Disposable(() => handle.Free());

        return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T))!;
    }
}
