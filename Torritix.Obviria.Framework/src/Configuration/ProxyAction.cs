namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// What a proxy change asks for: Reset (the default) goes back to the system's proxy, Set uses
    /// the address given, Error marks a change whose address could not be built.
    /// </summary>
    public enum ProxyAction
    {
        Reset,
        Set,
        Error,
    }
}
