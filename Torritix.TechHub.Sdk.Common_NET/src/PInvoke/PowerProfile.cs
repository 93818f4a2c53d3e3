using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// Declarations of powrprof.dll functions, as the TechHub code calls them.
    /// </summary>
    public static partial class PowerProfile
    {
        /// <summary>
        /// Receives the new effective power mode and the context given at registration.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void EFFECTIVE_POWER_MODE_CALLBACK(int mode, nint context);

        [DllImport("powrprof.dll")]
        public static extern int PowerRegisterForEffectivePowerModeNotifications(uint version, EFFECTIVE_POWER_MODE_CALLBACK callback, nint context, out nint registrationHandle);

        [DllImport("powrprof.dll")]
        public static extern int PowerUnregisterFromEffectivePowerModeNotifications(nint registrationHandle);
    }
}
