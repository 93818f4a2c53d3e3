namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using System.Runtime.InteropServices;
    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Exceptions;

    public static class ByteMapper
    {
        /// <summary>
        /// Maps a byte array into a specific structure
        /// </summary>
        /// <typeparam name="T">The structure type to map to</typeparam>
        /// <param name="bytes">The source byte array</param>
        /// <param name="offset">The byte array offset, defaults to the start</param>
        public static T BytesToStruct<T>(byte[] bytes, int offset = 0)
        {
            int expectedStructSize = Marshal.SizeOf(typeof(T));

            // Checks bounds before pinning; a negative offset is not caught by this check.
            if (offset + expectedStructSize > bytes.Length)
            {
                throw new ArgumentException("Index out of range", nameof(offset));
            }

            var pinnedMemBytes = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            // The handle is released when the using block ends, after PtrToStructure has already
            // copied the data out.
            using (new Disposable(() => pinnedMemBytes.Free()))
            {
                return (T)Marshal.PtrToStructure(pinnedMemBytes.AddrOfPinnedObject() + offset, typeof(T));
            }
        }

        public static byte[] StructToBytes<T>(T msg)
            where T : struct
        {
            nint buff = IntPtr.Zero;
            try
            {
                int expectedStructSize = Marshal.SizeOf(typeof(T));
                byte[] bytes = new byte[expectedStructSize];
                buff = Marshal.AllocHGlobal(expectedStructSize);
                using (new Disposable(() => Marshal.FreeHGlobal(buff)))
                {
                    // Passing false skips freeing old contents at the target, as freshly allocated
                    // memory has none to free.
                    Marshal.StructureToPtr(msg, buff, false);
                    Marshal.Copy(buff, bytes, 0, expectedStructSize);

                    return bytes;
                }
            }
            catch
            {
                // Every failure, including an unmarshalable T, becomes a DtpException, and the
                // inner exception is lost.
                throw new DtpException("Error in converting structure into array of bytes.");
            }
        }
    }
}
