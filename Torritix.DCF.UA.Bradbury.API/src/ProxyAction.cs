namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// What a proxy change asks of the plugin: Reset goes back to no proxy, Apply uses the address given.
    /// </summary>
    public enum ProxyAction
    {
        Reset,
        Apply,
        Error,
    }
}
