using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace NGA.Manager.Common;

/// <summary>
/// Common import session class
/// </summary>
public class SessionUtilities
{
    [DllImport("Wtsapi32.dll")]
    // PInvoke leaves argument checking to the Win32 API call for WTSQuerySessionInformation for validation.
    [SuppressMessage("Microsoft.Security", "CA2101: SpecifyMarshalingForPInvokeStringArguments", Justification = "This is a Win32 API call and argument checking will be performed by the API itself.")]
    private static extern uint WTSQuerySessionInformation(IntPtr hServer, uint sessionId, WtsInfoClass wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

    [DllImport("Wtsapi32.dll")]
    private static extern void WTSFreeMemory(IntPtr pMemory);

    /// <summary>
    /// Determines whether [is session active] [the specified session identifier].
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <returns>
    ///   <c>true</c> if [is session active] [the specified session identifier]; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="System.InvalidOperationException">
    /// Cannot find connect state for sessionId
    /// </exception>
    public static bool IsSessionActive(uint sessionId)
    {
        IntPtr buffer;
        uint bufferLength;

        // A zero return means the query failed, so buffer holds no state to read.
        if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WtsInfoClass.WtsConnectState, out buffer, out bufferLength) == 0)
        {
            throw new InvalidOperationException("Cannot find connect state for sessionId");
        }

        // The connect state is a single 32-bit enum value; any other size means the buffer cannot
        // be read as one.
        if (bufferLength != sizeof(int))
        {
            throw new InvalidOperationException("Wrong number of bytes in buffer");
        }

        // The value is read before the buffer is released, since it cannot be read afterwards.
        var state = (WtsConnectStateClass)Marshal.ReadInt32(buffer);
        WTSFreeMemory(buffer);
        return state == WtsConnectStateClass.WtsActive;
    }

    private enum WtsInfoClass
    {
        /// <summary>
        /// These values must match the native Terminal Services enums, so they cannot be
        /// renumbered.
        /// </summary>
        WtsConnectState = 8,
    }

    #pragma warning disable SA1201 // Elements should appear in the correct order
    private enum WtsConnectStateClass
    #pragma warning restore SA1201 // Elements should appear in the correct order
    {
        /// <summary>
        /// WtsActive is zero. Every other connect state makes IsSessionActive return false.
        /// </summary>
        WtsActive,
    }
}
