namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The paths, relative to the server URL, of the enhanced registration calls.
    /// </summary>
    public class EnhancedRegistrationResourcePaths
    {
        public string Register { get; set; } = "devicesvc/api/v2/register";

        public string Challenge { get; set; } = "devicesvc/api/v1/challenge";
    }
}
