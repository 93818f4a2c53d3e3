using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// State of an audio endpoint (Core Audio DEVICE_STATE_XXX); MaskAll selects every state.
    /// </summary>
    [Flags]
    internal enum DeviceState : uint
    {
        Active = 0x1,
        Disabled = 0x2,
        NotPresent = 0x4,
        Unplugged = 0x8,
        MaskAll = 0xF,
    }
}
