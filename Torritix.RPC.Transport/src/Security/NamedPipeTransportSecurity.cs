namespace Torritix.RPC.Transport.Security
{
    /// <summary>
    /// How a pipe server treats the process at the other end: identify it without verifying its signature.
    /// </summary>
    public enum NamedPipeTransportSecurity
    {
        AuthenticateNoVerify,
    }
}
