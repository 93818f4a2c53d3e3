namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A hardware fingerprint and the exact input text it was computed from.
    /// </summary>
    public class HardwareId
    {
        public string Id { get; set; }

        public string Spec { get; set; }
    }
}
