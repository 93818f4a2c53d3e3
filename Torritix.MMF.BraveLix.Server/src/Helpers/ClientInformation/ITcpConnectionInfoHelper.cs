namespace Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;

public interface ITcpConnectionInfoHelper
{
    /// <summary>
    /// The process behind the client end of the request's connection, or null where none is found.
    /// </summary>
    TcpConnectionInfo? GetRequestConnectionInfo(HttpContext context);
}
