namespace Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;

/// <summary>
/// The process that owns the client end of a request's TCP connection.
/// </summary>
public record TcpConnectionInfo(int OwningProcessId, string OwningProcessName, string OwningProcessPath);
