/*
 * Creates a TbsDevice and connects it, returning the connected device. Any failure during creation
 * or connection is swallowed and null is returned instead, so callers must check for null.
 */
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    public class TpmDeviceFactory : ITpmDeviceFactory
    {
      

        public Tpm2Device GetTpm2Device()
        {
            try
            {
                Tpm2Device tpm2Device = new TbsDevice();
                tpm2Device.Connect();
                return tpm2Device;
            }
            catch
            {
                return null;
            }
        }
    }
}
