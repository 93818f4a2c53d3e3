namespace PInvoke;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

/// <summary>
/// The smart card resource manager (WinSCard), used here to list smart card readers and read their vendor attributes.
/// Every function returns 0 on success, else an SCARD_E_/SCARD_W_ error code.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
public static class WinSCard
{
    private const string WinSCardDll = "winscard.dll";

    /// <summary>Scope of a resource manager context.</summary>
    public enum SCARD_SCOPE : uint
    {
        SCARD_SCOPE_USER = 0,
        SCARD_SCOPE_TERMINAL = 1,
        SCARD_SCOPE_SYSTEM = 2,
    }

    /// <summary>How a connection shares the reader with other applications.</summary>
    public enum SCARD_SHARE : uint
    {
        SCARD_SHARE_EXCLUSIVE = 1,
        SCARD_SHARE_SHARED = 2,
        SCARD_SHARE_DIRECT = 3,
    }

    /// <summary>Protocols a connection accepts.</summary>
    [Flags]
    public enum SCARD_PROTOCOL_FLAGS : uint
    {
        SCARD_PROTOCOL_UNDEFINED = 0,
        SCARD_PROTOCOL_T0 = 1,
        SCARD_PROTOCOL_T1 = 2,
    }

    /// <summary>What to do with the card on disconnecting.</summary>
    public enum SCARD_DISPOSITION : uint
    {
        SCARD_LEAVE_CARD = 0,
        SCARD_RESET_CARD = 1,
        SCARD_UNPOWER_CARD = 2,
        SCARD_EJECT_CARD = 3,
    }

    [DllImport(WinSCardDll)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardEstablishContext(uint dwScope, nint pvReserved1, nint pvReserved2, out nint phContext);

    [DllImport(WinSCardDll)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardReleaseContext(nint hContext);

    /// <summary>
    /// Lists the readers as ANSI names, each ended by a NUL and the list by a second one. With a null buffer only
    /// the length in bytes is returned in <paramref name="pcchReaders"/>.
    /// </summary>
    [DllImport(WinSCardDll, EntryPoint = "SCardListReadersA", CharSet = CharSet.Ansi)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardListReaders(nint hContext, string? mszGroups, byte[]? mszReaders, ref int pcchReaders);

    [DllImport(WinSCardDll, EntryPoint = "SCardConnectA", CharSet = CharSet.Ansi)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardConnect(nint hContext, string szReader, uint dwShareMode, uint dwPreferredProtocols,
        out nint phCard, out uint pdwActiveProtocol);

    [DllImport(WinSCardDll)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardDisconnect(nint hCard, uint dwDisposition);

    /// <summary>
    /// Reads a reader attribute. With a null buffer only the length in bytes is returned in <paramref name="pcbAttrLen"/>.
    /// </summary>
    [DllImport(WinSCardDll)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern int SCardGetAttrib(nint hCard, uint dwAttrId, byte[]? pbAttr, ref int pcbAttrLen);
}
