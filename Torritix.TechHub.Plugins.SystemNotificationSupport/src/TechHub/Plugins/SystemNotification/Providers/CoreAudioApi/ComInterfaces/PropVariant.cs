using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// The PROPVARIANT values that the device properties read here take: a wide string (VT_LPWSTR) or
    /// an unsigned int (VT_UI4). Clear frees what the property store allocated.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct PropVariant
    {
        private const ushort VT_UI4 = 19;
        private const ushort VT_LPWSTR = 31;

        [FieldOffset(0)] private ushort _vt;
        [FieldOffset(8)] private IntPtr _pointer;
        [FieldOffset(8)] private uint _uint;
        [FieldOffset(16)] private IntPtr _reserved;

        public string? AsString() => _vt == VT_LPWSTR ? Marshal.PtrToStringUni(_pointer) : null;

        public uint? AsUInt() => _vt == VT_UI4 ? _uint : null;

        public void Clear() => PropVariantClear(ref this);

        [DllImport("ole32.dll")]
        private static extern int PropVariantClear(ref PropVariant pvar);
    }
}
