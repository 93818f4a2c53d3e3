namespace Torritix.TechHub.Plugins.SystemNotification.PInvoke
{
    /// <summary>
    /// Window-message values that the notification providers compare with.
    /// </summary>
    internal static class User32
    {
        public enum WindowMessages : uint
        {
            WM_POWERBROADCAST = 0x0218,
        }

        /// <summary>
        /// Codes of the power broadcast that WM_POWERBROADCAST carries in its wParam.
        /// </summary>
        public enum WinMassageWParamEventType : uint
        {
            PBT_POWERSETTINGCHANGE = 0x8013,
        }
    }
}
