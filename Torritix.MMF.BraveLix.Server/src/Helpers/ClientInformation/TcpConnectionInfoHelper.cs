using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;

namespace Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;

/// <summary>
/// Finds the process that owns the client end of a loopback request in the TCP table of the
/// IP helper API (Windows).
/// </summary>
public class TcpConnectionInfoHelper : ITcpConnectionInfoHelper
{
    private const int AF_INET = 2;
    private const int AF_INET6 = 23;
    private const int TCP_TABLE_OWNER_PID_ALL = 5;

    [DllImport("iphlpapi.dll", SetLastError = true)]
    private static extern uint GetExtendedTcpTable(IntPtr pTcpTable, ref int dwOutBufLen, bool sort, int ipVersion, int tblClass, uint reserved);

    public TcpConnectionInfo? GetRequestConnectionInfo(HttpContext context)
    {
        var remote = context.Connection.RemoteIpAddress;
        if (remote is null)
            return null;
        int clientPort = context.Connection.RemotePort;
        int serverPort = context.Connection.LocalPort;
        int? pid = FindOwningProcess(remote.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && !remote.IsIPv4MappedToIPv6 ? AF_INET6 : AF_INET, clientPort, serverPort);
        if (pid is null)
            return null;
        using var process = Process.GetProcessById(pid.Value);
        return new TcpConnectionInfo(pid.Value, process.ProcessName + ".exe", process.MainModule?.FileName ?? string.Empty);
    }

    /// <summary>
    /// The owner of the row whose local port is the client's and whose remote port is the server's.
    /// </summary>
    private static int? FindOwningProcess(int family, int clientPort, int serverPort)
    {
        int size = 0;
        GetExtendedTcpTable(IntPtr.Zero, ref size, false, family, TCP_TABLE_OWNER_PID_ALL, 0);
        IntPtr table = Marshal.AllocHGlobal(size);
        try
        {
            if (GetExtendedTcpTable(table, ref size, false, family, TCP_TABLE_OWNER_PID_ALL, 0) != 0)
                return null;
            int rows = Marshal.ReadInt32(table);
            // MIB_TCPROW_OWNER_PID: state, local addr, local port, remote addr, remote port, pid.
            // MIB_TCP6ROW_OWNER_PID: local addr (16), scope, local port, remote addr (16), scope,
            // remote port, state, pid.
            int rowSize = family == AF_INET ? 24 : 56;
            for (int i = 0; i < rows; i++)
            {
                IntPtr row = table + 4 + i * rowSize;
                int localPort, remotePort, pid;
                if (family == AF_INET)
                {
                    localPort = PortOf(Marshal.ReadInt32(row, 8));
                    remotePort = PortOf(Marshal.ReadInt32(row, 16));
                    pid = Marshal.ReadInt32(row, 20);
                }
                else
                {
                    localPort = PortOf(Marshal.ReadInt32(row, 20));
                    remotePort = PortOf(Marshal.ReadInt32(row, 44));
                    pid = Marshal.ReadInt32(row, 52);
                }
                if (localPort == clientPort && remotePort == serverPort)
                    return pid;
            }
            return null;
        }
        finally
        {
            Marshal.FreeHGlobal(table);
        }
    }

    private static int PortOf(int raw) => (ushort)IPAddress.NetworkToHostOrder((short)(raw & 0xFFFF));
}
