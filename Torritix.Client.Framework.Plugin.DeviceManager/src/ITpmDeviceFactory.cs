/*
 * Abstracts how a Tpm2Lib TPM device is obtained for callers.
 */
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    public interface ITpmDeviceFactory
    {
        Tpm2Device GetTpm2Device();
    }
}
