using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// What the server validated for this device at registration, as bit flags it sends as an
    /// integer.
    /// </summary>
    [Flags]
    public enum DeviceValidations
    {
        None = 0,
        TpmEndorsementKeyCertChain = 1,
        EcTpmEndorsementKeyCertChain = 2,
        SkipServicePublicKeyPinning = 4,
    }
}
