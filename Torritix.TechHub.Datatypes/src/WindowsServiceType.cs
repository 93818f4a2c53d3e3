using System;
using Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes
{
    /// <summary>
    /// Type, taken from the Windows API of the service.
    /// </summary>
    public enum WindowsServiceType
    {
        /// <summary>
        /// Unknown Entry Found.
        /// </summary>
        [OriginalName("WindowsServiceTypeUnknown")]
        Unknown = 0,

        //
        // Value is 0x00000001, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// Kernel Driver Service
        /// </summary>
        [OriginalName("KernelDriver")]
        KernelDriver = 1,

        //
        // Value is 0x00000002, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// File System Driver Service
        /// </summary>
        [OriginalName("FileSystemDriver")]
        FileSystemDriver = 2,

        //
        // Value is 0x00000004, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// Adapter Service
        /// </summary>
        [OriginalName("Adapter")]
        Adapter = 3,

        //
        // Value is 0x00000008, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// Recognizer Driver Service
        /// </summary>
        [OriginalName("RecognizerDriver")]
        RecognizerDriver = 4,

        //
        // Value is 0x00000010, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// The service runs in its own process.
        /// </summary>
        [OriginalName("OwnProcess")]
        OwnProcess = 5,

        //
        // Value is 0x00000020, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        //
        /// <summary>
        /// The service shares a process with other services.
        /// </summary>
        [OriginalName("ShareProcess")]
        ShareProcess = 6,

        //
        // Value is 0x00000100, from Windows API
        // https://learn.microsoft.com/en-us/windows/win32/api/winsvc/ns-winsvc-service_status
        // 
        /// <summary>
        /// The service can interact with the desktop.
        /// </summary>
        [OriginalName("InteractiveProcess")]
        InteractiveProcess = 7
    }
}
