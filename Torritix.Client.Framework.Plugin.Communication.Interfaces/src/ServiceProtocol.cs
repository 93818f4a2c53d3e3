namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Represents the differnt service protocols available to us.
    /// </summary>
    public enum ServiceProtocol
    {
        /// <summary>
        /// REpresents REST service protocol type. This is the officially supported service protocol.
        /// </summary>
        REST = 0,

        /// <summary>
        /// Represents SOAP service protocol type.
        /// </summary>
        SOAP,
    };
}
