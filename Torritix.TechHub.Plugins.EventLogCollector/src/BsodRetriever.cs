namespace Torritix.TechHub.Plugins;

using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Sdk.Common.Utilities.DebuggerEngine.Helper;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using static Torritix.TechHub.Plugins.BsodRetriever;
using Microsoft.Win32;

/// <summary>
/// Task to parse minidump for BSOD events
/// </summary>
public class BsodRetriever : DebugExProperty, IBsodRetriever
{
    /// <summary>
    /// Error code parse length
    /// </summary>
    private const int ErrorCodeParseLength = 8;

    /// <summary>
    /// Hexadecimal number converter base
    /// </summary>
    private const int HexConverterBase = 16;

    /// <summary>
    /// Windows debugger engine debgeng.dll
    /// </summary>
    private const string DbgEngDll = "dbgeng.dll";

    /// <summary>
    /// ImagePath registry value name
    /// </summary>
    private const string ImagePath = "ImagePath";

    /// <summary>
    /// Driver file name extension
    /// </summary>
    private const string SysFilenameExtension = ".sys";

    /// <summary>
    /// SystemRoot variable name
    /// </summary>
    private const string SystemRoot = "SystemRoot";

    /// <summary>
    /// windir environment variable name
    /// </summary>
    private const string WinDir = "windir";

    /// <summary>
    /// System32 directory
    /// </summary>
    private const string System32 = "System32";

    /// <summary>
    /// System32 Drivers directory containing driver files (.sys)
    /// </summary>
    private const string System32Drivers = "System32\\Drivers";

    /// <summary>
    /// HKLM\SYSTEM\CurrentControlSet\Control\CrashControl registry key
    /// </summary>
    private const string CrashControlRegKey = "HKLM\\SYSTEM\\CurrentControlSet\\Control\\CrashControl";

    /// <summary>
    /// CrashDumpEnabled registry value name
    /// </summary>
    private const string CrashDumpEnabled = "CrashDumpEnabled";

    /// <summary>
    /// FilterPages registry value name
    /// </summary>
    private const string FilterPages = "FilterPages";

    /// <summary>
    /// MinidumpDir registry value name
    /// </summary>
    private const string MinidumpDir = "MinidumpDir";

    /// <summary>
    /// DumpFile registry value name
    /// </summary>
    private const string DumpFile = "DumpFile";

    /// <summary>
    /// Dump file wildcard filename extension
    /// </summary>
    private const string DumpFileWildcardExtension = "*.dmp";

    /// <summary>
    /// Symbol's default local cache directory name under the executing assembly directory
    /// </summary>
    private const string DefaultSymbolLocalCacheDirName = "sym";

    /// <summary>
    /// debug data
    /// </summary>
    private static string _debugData;

    /// <summary>
    /// Log object
    /// </summary>
    private readonly IDtpLog _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="BsodRetriever" /> class.
    /// </summary>
    /// <param name="log">Log object</param>
    public BsodRetriever(IDtpLog log)
        : base(log) => _log = log;

    /// <summary>
    /// Gets the BSOD stack trace position
    /// </summary>
    /// <param name="streamReader">Stream reader of BSOD data</param>
    /// <returns>BSOD stack trace position, or -1 if not found</returns>
    private long GetStackTracePosition(StreamReader streamReader)
    {
        // Every "not found" path returns -1, and callers treat -1 as a sentinel, never as an
        // offset.
        if (streamReader is null)
        {
            return -1;
        }

        try
        {
            long pos = 0;
            string line;

            do
            {
                line = streamReader.ReadOneLine();

                if (line is null)
                {
                    return -1;
                }

                // The +1 counts the newline that ReadOneLine consumed. The result only matches a
                // byte offset for single-byte text and "\n" endings; with "\r\n" endings or
                // multi-byte UTF-8 characters it falls short of the real line start.
                pos += line.Length + 1;

                // Stops just after the column header that follows "STACK_TEXT:", so the returned
                // position is the start of the first frame line.
                if (line.Contains("RetAddr") && line.Contains("Call Site"))
                {
                    break;
                }
            }
            while (!line.Contains("STACK_TEXT:"));

            return pos;
        }
        catch (Exception ex)
        {
            _log.Error("GetStackTracePosition: Unable to find the stack trace").Debug(ex);
        }

        return -1;
    }

    /// <summary>
    /// Parses BSOD dump data
    /// </summary>
    /// <param name="bsodData">BSOD dump data to parse</param>
    /// <returns>BSOD event from dump data</returns>
    public BsodEvent ParseBsodDumpData(string bsodData)
    {
        if (string.IsNullOrEmpty(bsodData))
        {
            _log.Error("ParseBsodDumpData: No bsod data");
            return null;
        }

        using MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(bsodData));
        using StreamReader reader = new StreamReader(memoryStream);

        // This call moves the reader. Each pass below therefore seeks back to stackTracePosition
        // itself before reading.
        long stackTracePosition = GetStackTracePosition(reader);

        bool longRange = false;

        if (stackTracePosition is -1)
        {
            _log.Error(
                "ParseBsodDumpData: Unable to find the stack trace, thus we skip parsing for the driver service name" +
                " since we cannot determine the start position.");

            // With no stack anchor, both frame passes are skipped and only the bug-check code and
            // arguments are searched, from the start of the text.
            longRange = true;
            stackTracePosition = 0;
        }

        BsodEvent bsodEvent = new BsodEvent();
        string line;

        if (!longRange)
        {
            try
            {
                // WinDbg output parsed by strings searching
                reader.Seek(stackTracePosition, SeekOrigin.Begin);
                while ((line = reader.ReadOneLine()) is not null)
                {
                    // required, non-empty, might contain driver service name
                    if (!line.Contains("nt!") &&
                        !line.Contains("nt+") &&
                        !line.Contains("KeBugCheckEx"))
                    {
                        // possible format pattern (faulty driver service name position is between : and +):
                        // {RetAddr|Child-SP} Call Site
                        int p0 = line.LastIndexOf(": ");
                        if (p0 != -1)
                        {
                            int p1 = line.LastIndexOf('+');
                            if (p1 != -1)
                            {
                                // Skips ": " so the name starts at the call site. For example,
                                // "... : mydrv+0x1a2b" yields "mydrv".
                                p0 += 2;
                                if (p1 > p0)
                                {
                                    // IndexOf searches the whole line, not the range after p0. A
                                    // '!' that comes before p0 makes the substring length
                                    // negative, and Substring then throws into the catch below.
                                    int p2 = line.IndexOf('!');
                                    p1 = (p2 != -1) ? p2 : p1;
                                    string value = line.Substring(p0, p1 - p0);
                                    bsodEvent.BugCheckTopDriverServiceName = value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("ParseBsodDumpData: Failed to parse stack frames for faulty module driver").Debug(ex);
            }

            try
            {
                // Retrieve whole stack trace list in sequence
                reader.Seek(stackTracePosition, SeekOrigin.Begin);
                while ((line = reader.ReadOneLine()) is not null)
                {
                    // The frame list ends where the bug-check summary begins. Without this check,
                    // summary lines containing ": " would be added as frames.
                    if (line.Contains("Bugcheck code ") ||
                        line.Contains("Arguments "))
                    {
                        break;
                    }

                    // possible pattern:
                    // RetAddr Call Site
                    int p0 = line.LastIndexOf(": ");
                    if (p0 == -1)
                    {
                        continue;
                    }

                    // Lines that end in ": " have no call-site text and are skipped, not added as
                    // empty frames.
                    p0 += 2;
                    if (p0 >= line.Length)
                    {
                        continue;
                    }

                    string itemStr = line[p0..];
                    bsodEvent.BugCheckStack.Add(itemStr);
                }
            }
            catch (Exception ex)
            {
                _log.Error("ParseBsodDumpData: Failed to parse stack frames").Debug(ex);
            }
        }

        try
        {
            // WinDbg output parsed by strings searching
            reader.Seek(stackTracePosition, SeekOrigin.Begin);
            while ((line = reader.ReadOneLine()) is not null)
            {
                int p0 = line.IndexOf("Bugcheck code ");
                if (p0 != -1)
                {
                    // 14 is the length of "Bugcheck code " including its trailing space, so p0
                    // lands on the first hex digit. For example, "Bugcheck code 0000007E" gives
                    // "0x0000007E", parsed as 126.
                    p0 += 14;
                    if (p0 <= line.Length)
                    {
                        // zero x prefix not included by WinDbg, so add it
                        string codeStr = "0x" + line[p0..];
                        // Throws on a malformed code, which the catch below logs, ending the scan;
                        // BugCheckString stays unset, and stack fields filled by the earlier
                        // passes are kept.
                        bsodEvent.BugCheckCode = System.Convert.ToUInt32(codeStr, HexConverterBase);
                        bsodEvent.BugCheckString = codeStr;
                        bsodEvent.BugCheckDescription = BugCheckCodes.GetErrorString(bsodEvent.BugCheckCode.Value);

                        continue;
                    }
                }

                p0 = line.IndexOf("Arguments ");
                if (p0 != -1)
                {
                    // 10 is the length of "Arguments " including its trailing space, so p0 lands
                    // on the first argument.
                    p0 += 10;
                    if (p0 <= line.Length)
                    {
                        string argsStr = line[p0..];
                        if (argsStr != null)
                        {
                            string[] args = argsStr.Split(' ');
                            // Exactly four space-separated tokens are required. Doubled spaces or
                            // a trailing space add empty tokens, so such a line is skipped and the
                            // parameters stay unset.
                            if (args != null && args.Length == 4)
                            {
                                // zero x prefix not included by WinDbg, so add it
                                string param1 = "0x" + args[0].Replace("`", string.Empty);
                                bsodEvent.BugCheckParam1 = Convert.ToUInt64(param1, HexConverterBase);
                                bsodEvent.BugCheckString += $" ({param1}, ";

                                // zero x prefix not included by WinDbg, so add it
                                string param2 = "0x" + args[1].Replace("`", string.Empty);
                                bsodEvent.BugCheckParam2 = Convert.ToUInt64(param2, HexConverterBase);
                                bsodEvent.BugCheckString += $"{param2}, ";

                                // zero x prefix not included by WinDbg, so add it
                                string param3 = "0x" + args[2].Replace("`", string.Empty);
                                bsodEvent.BugCheckParam3 = Convert.ToUInt64(param3, HexConverterBase);
                                bsodEvent.BugCheckString += $"{param3}, ";

                                // zero x prefix not included by WinDbg, so add it
                                string param4 = "0x" + args[3].Replace("`", string.Empty);
                                bsodEvent.BugCheckParam4 = Convert.ToUInt64(param4, HexConverterBase);
                                bsodEvent.BugCheckString += $"{param4})";

                                // Returns at the first complete "Arguments" line, so any later
                                // "Bugcheck code" line is never read. The code must therefore come
                                // before its arguments in the output.
                                return bsodEvent;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error("ParseBsodDumpData: Failed to parse Bug Check Code info").Debug(ex);
        }

        return bsodEvent;
    }

    /// <summary>
    /// Expands driver path starting with SystemRoot variable into real path
    /// </summary>
    /// <param name="driverPath">Driver path</param>
    /// <returns>Expanded driver path or null if error</returns>
    private string ExpandSystemRootPath(string driverPath)
    {
        try
        {
            // replace SystemRoot variable from registry into environment variable windir
            int p0 = driverPath.IndexOf(SystemRoot, StringComparison.OrdinalIgnoreCase);
            if (p0 >= 0)
            {
                int p1 = driverPath.IndexOf('\\', p0 + SystemRoot.Length);
                // A "SystemRoot" that has no backslash after it fails this test and is logged as
                // unexpandable.
                if (p1 > p0)
                {
                    return Path.Join(Environment.GetEnvironmentVariable(WinDir), driverPath[p1..]);
                }
            }

            _log.Error($"{nameof(ExpandSystemRootPath)}: Failed to expand {SystemRoot} path: {driverPath}");
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(ExpandSystemRootPath)}: An exception occurred expanding {SystemRoot} path: {driverPath}")
                .Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Joins path at windir system root drivers directory
    /// </summary>
    /// <param name="driverPath"></param>
    /// <returns></returns>
    private string JoinSystemRootSystem32DriversPath(string driverPath)
    {
        try
        {
            // replace System32 relative path to an absolute path by windir system root
            if (driverPath.IndexOf(System32Drivers, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Path.Join(Environment.GetEnvironmentVariable(WinDir), driverPath);
            }

            _log.Error($"{nameof(JoinSystemRootSystem32DriversPath)}: Failed to expand {System32Drivers} path: {driverPath}");
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(JoinSystemRootSystem32DriversPath)}: An exception occurred expanding {System32Drivers} path: {driverPath}")
                .Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Gets driver image path from registry
    /// </summary>
    /// <param name="deviceService">Device service name/key</param>
    /// <returns>Driver image path or null if error</returns>
    private string GetDriverImagePathFromRegistry(string deviceService)
    {
        try
        {
            // Get driver image path from registry:
            // HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\{device.Service}, "ImagePath"
            // e.g.: \SystemRoot\System32\drivers\IntelTAD.sys (device service)
            // e.g.: LVRS_x64.sys (device service)
            // e.g.: Torritix.TechHub.TelemetryService.exe (device service)
            // e.g.: C:\WINDOWS\system32\drivers\IntelTAD.sys (device service)
            // e.g.: C:\WINDOWS\system32\\DRIVERS\ICProSupp.sys (device service)
            //
            // For SystemRoot prefixed paths, we need to replace the variable with environment
            // variable windir, while for System32 prefixed paths we need to join it by using the
            // windir environment variable path.
            string queryServicePart = @"SYSTEM\CurrentControlSet\Services\" + deviceService;
            string queryRegistryFullName = $"HKLM\\{queryServicePart}";

            using (RegistryKey queryKey = RegistryHelper.OpenRegistryKeyFromFullName(queryRegistryFullName))
            {
                if (queryKey is null)
                {
                    _log.Error($"{nameof(GetDriverImagePathFromRegistry)}: registry key '{queryRegistryFullName}' is not present");
                    return null;
                }

                string driverPath = queryKey.GetValue(ImagePath)?.ToString();
                if (string.IsNullOrEmpty(driverPath))
                {
                    _log.Error($"{nameof(GetDriverImagePathFromRegistry)}: " +
                        $"registry key '{queryRegistryFullName}', value '{ImagePath}' is empty or not present");

                    return null;
                }

                // only driver files, excluding devices or applications
                if (!driverPath.Contains(SysFilenameExtension, StringComparison.OrdinalIgnoreCase))
                {
                    _log.Error($"{nameof(GetDriverImagePathFromRegistry)}: " +
                        $"registry key {queryRegistryFullName}, value '{ImagePath}', data {driverPath} is not a driver file (.sys)");

                    return null;
                }

                // expand system root local variable to windir environment variable directory path
                string newDriverPath = ExpandSystemRootPath(driverPath);
                // The SystemRoot expansion is tried first. It also matches absolute paths such as
                // "C:\WINDOWS\System32\..." when the text "SystemRoot" appears in them, though
                // usually it does not.
                if (!string.IsNullOrEmpty(newDriverPath))
                {
                    return newDriverPath;
                }

                // join SystemRoot System32 drivers directory path to windir environment variable directory path
                newDriverPath = JoinSystemRootSystem32DriversPath(driverPath);
                if (!string.IsNullOrEmpty(newDriverPath))
                {
                    return newDriverPath;
                }

                _log.Error($"{nameof(GetDriverImagePathFromRegistry)}: " +
                    $"registry key {queryRegistryFullName}, value '{ImagePath}', data {driverPath} is unsupported");
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetDriverImagePathFromRegistry)}: An exception occurred getting driver image path from registry")
                .Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Gets load addresses array bytes size needed
    /// </summary>
    /// <returns>
    /// The number of bytes required to store the array that contains the load address of each device driver,
    /// in bytes.
    /// </returns>
    private uint GetLoadAddressesSizeBytesNeeded()
    {
        uint lpcbNeeded = 0;
        // Called with a null buffer and zero size, this only reports the number of bytes needed.
        if (!PInvoke.Kernel32.K32EnumDeviceDrivers(null, 0, out lpcbNeeded))
        {
            int err = Marshal.GetLastPInvokeError();
            _log.Error($"{nameof(GetLoadAddressesSizeBytesNeeded)}: " +
                $"EnumDeviceDrivers failed to get required size bytes of load addresses for device drivers err={err}");
            return 0;
        }

        if (lpcbNeeded == 0)
        {
            _log.Error($"{nameof(GetLoadAddressesSizeBytesNeeded)}: EnumDeviceDrivers retrieved nothing for device driver");
            return 0;
        }

        return lpcbNeeded;
    }

    /// <summary>
    /// Compares device driver base name, for example CrashDmp.sys, equal to service name, for example CrashDmp
    /// </summary>
    /// <param name="deviceDriverAddress">device driver address</param>
    /// <param name="deviceServiceName">service name for example CrashDmp</param>
    /// <returns>true if equal, or false otherwise</returns>
    private bool DeviceDriverBaseNameEqualToServiceName(
        nint deviceDriverAddress,
        string deviceServiceName)
    {
        try
        {
            StringBuilder baseName = new StringBuilder(1024);
            uint retCount = PInvoke.Kernel32.K32GetDeviceDriverBaseName(deviceDriverAddress, baseName, (uint)baseName.Capacity);
            // The API returns the number of characters copied. Requiring it to equal the builder's
            // length rejects results that were truncated or badly terminated.
            if (retCount == 0 || retCount != baseName.Length || string.IsNullOrEmpty(baseName.ToString()))
            {
                int err = Marshal.GetLastPInvokeError();
                _log.Error($"{nameof(DeviceDriverBaseNameEqualToServiceName)}: " +
                    $"GetDeviceDriverBaseName returned {retCount} != {baseName.Length} or null empty device driver base name err={err}");
                return false;
            }

            string deviceDriverFilenameWithoutExtension = Path.GetFileNameWithoutExtension(baseName.ToString());
            if (string.IsNullOrEmpty(deviceDriverFilenameWithoutExtension))
            {
                _log.Error($"{nameof(DeviceDriverBaseNameEqualToServiceName)}: " +
                    $"Path.GetFileNameWithoutExtension({baseName}) failed");

                return false;
            }

            // Compares the driver file name without its extension to the service name, ignoring
            // case. For example, "CrashDmp.sys" matches "CrashDmp".
            if (string.Equals(
                deviceDriverFilenameWithoutExtension.ToString(), deviceServiceName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(DeviceDriverBaseNameEqualToServiceName)}: An exception occurred comparing driver base name title with " +
                deviceServiceName).Debug(ex);
        }

        return false;
    }

    /// <summary>
    /// Gets device driver filename address as device driver file full path 
    /// </summary>
    /// <param name="deviceDriverAddress">device driver address</param>
    /// <returns>Device driver file full path, or null if error</returns>
    private string DeviceDriverFileNameToFullPath(nint deviceDriverAddress)
    {
        try
        {
            // An address of var assigned to a driver file name could be like: \SystemRoot\System32\DRIVERS\ICProSupp.sys
            StringBuilder deviceDriverName = new StringBuilder(1024);
            uint retCount = PInvoke.Kernel32.K32GetDeviceDriverFileName(
                deviceDriverAddress, deviceDriverName, (uint)deviceDriverName.Capacity);

            // The same truncation check as for the base name, applied to the full path.
            if (retCount == 0 || retCount != deviceDriverName.Length || string.IsNullOrEmpty(deviceDriverName.ToString()))
            {
                int err = Marshal.GetLastPInvokeError();
                _log.Error($"{nameof(DeviceDriverFileNameToFullPath)}: " +
                    $"K32GetDeviceDriverFileName returned {retCount} != {deviceDriverName.Length} " +
                    $"or null empty device driver filename err={err}");
                return null;
            }

            // expand system root local variable to windir environment variable directory path
            string newDeviceDriverName = ExpandSystemRootPath(deviceDriverName.ToString());
            if (string.IsNullOrEmpty(newDeviceDriverName))
            {
                _log.Error($"{nameof(DeviceDriverFileNameToFullPath)}: " +
                    $"{nameof(ExpandSystemRootPath)}({deviceDriverName}) failed");

                return null;
            }

            return newDeviceDriverName;
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(DeviceDriverFileNameToFullPath)}: An exception occurred getting driver file full path")
                .Debug(ex);

            return null;
        }
    }

    /// <summary>
    /// Gets device driver file path by PSAPI
    /// </summary>
    /// <param name="deviceServiceName">device service name</param>
    /// <returns>Device driver file path by PSAPI, or null if error</returns>
    private string GetDeviceDriverFileFullPathByPsapi(string deviceServiceName)
    {
        // https://learn.microsoft.com/en-us/windows/win32/psapi/psapi-enum-device-drivers

        try
        {
            // get bytes size of array that identifies each driver
            uint bytesNeeded = GetLoadAddressesSizeBytesNeeded();
            if (bytesNeeded == 0)
            {
                _log.Error($"{nameof(GetDeviceDriverFileFullPathByPsapi)}: " +
                    "EnumDeviceDrivers retrieved nothing for device driver");

                return null;
            }

            // allocate array required for all load addresses
            long driversLen = bytesNeeded / IntPtr.Size;
            nint[] drvAddress = new nint[driversLen];
            uint bytesAllocated = bytesNeeded;
            // Drivers that load between the two calls can make the list larger than the buffer.
            // The call then fills only what fits, and any drivers beyond that are not searched.
            if (!PInvoke.Kernel32.K32EnumDeviceDrivers(drvAddress, bytesAllocated, out bytesNeeded))
            {
                int err = Marshal.GetLastPInvokeError();
                _log.Error($"{nameof(GetDeviceDriverFileFullPathByPsapi)}: " +
                    $"EnumDeviceDrivers failed to retrieve load addresses for device drivers err={err}");
                return null;
            }

            if (bytesNeeded == 0)
            {
                _log.Error($"{nameof(GetDeviceDriverFileFullPathByPsapi)}: " +
                    $"EnumDeviceDrivers retrieved nothing for {driversLen} device drivers");

                return null;
            }

            // traverse the load addresses of all device drivers for BugCheckTopDriverServiceName
            foreach (nint deviceDriverAddress in drvAddress)
            {
                // Returns the first driver whose base name matches and whose path can be expanded.
                // Later duplicates are ignored.
                if (DeviceDriverBaseNameEqualToServiceName(deviceDriverAddress, deviceServiceName))
                {
                    string deviceDriverFile = DeviceDriverFileNameToFullPath(deviceDriverAddress);
                    if (!string.IsNullOrEmpty(deviceDriverFile))
                    {
                        return deviceDriverFile;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetDeviceDriverFileFullPathByPsapi)}: " +
                $"An exception occurred getting driver file path of {deviceServiceName} by PSAPI")
                    .Debug(ex);
        }

        _log.Error($"{nameof(GetDeviceDriverFileFullPathByPsapi)}: driver file full path of {deviceServiceName} not found");
        return null;
    }

    /// <summary>
    /// Debugger Engine (dbgeng.dll) dynamically loaded methods
    /// </summary>
    public static class DebuggerEngineImportedMethods
    {
        /// <summary>
        /// DebugCreate delegate of DebugCreate in dbgeng.dll
        /// </summary>
        /// <param name="interfaceId">interface id</param>
        /// <param name="face">debug client output callback interface</param>
        /// <returns></returns>
        public delegate uint DebugCreate(ref Guid interfaceId, [MarshalAs(UnmanagedType.IUnknown)] out object face);

        /// <summary>
        /// Debug client callback interface
        /// </summary>
        public static IDebugClient DebuggerClient;

        /// <summary>
        /// Debug control output callback interface
        /// </summary>
        public static IDebugControl DebuggerControl;

        /// <summary>
        /// Debug client output callback interface
        /// </summary>
        public static IDebugOutputCallbacks DebuggerOutput;
    }

    /// <summary>
    /// Gets DebugCreate delegate from dbgeng.dll
    /// </summary>
    /// <returns></returns>
    private Tuple<DebuggerEngineImportedMethods.DebugCreate, nint> GetDebugCreateDelegate()
    {
        // The (null, zero) pair is returned on every failure path. Callers must check the delegate
        // for null before using the handle.
        var result = Tuple.Create<DebuggerEngineImportedMethods.DebugCreate, nint>(null, IntPtr.Zero);

        nint moduleHandle = IntPtr.Zero;
        try
        {
            // load symbol debug engine dbgeng.dll
            string debuggerDllFile = Path.Join(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DbgEngDll);

            // LOAD_WITH_ALTERED_SEARCH_PATH
            uint libFlags = 0x8;
            // A copy of dbgeng.dll beside the assembly is used only after its signature is
            // validated. Otherwise the library is loaded from System32 alone.
            if (File.Exists(debuggerDllFile))
            {
                Sdk.Common.Utilities.Helpers.SignatureValidator.ValidateAnySignature(debuggerDllFile);
            }
            else
            {
                _log.Error($"{nameof(GetDebugCreateDelegate)}: {debuggerDllFile} not found");
                // With only a bare file name given, the System32 search flag keeps the search from
                // using the current directory or PATH.
                debuggerDllFile = DbgEngDll;

                // LOAD_LIBRARY_SEARCH_SYSTEM32
                libFlags = 0x800;
            }

            const int loRes = 0;
            moduleHandle = PInvoke.Kernel32.LoadLibraryEx(debuggerDllFile, loRes, libFlags);
            if (moduleHandle == IntPtr.Zero)
            {
                int err = Marshal.GetLastPInvokeError();
                _log.Error($"{nameof(GetDebugCreateDelegate)}: Loading {debuggerDllFile} failed err={err}");
                return result;
            }

            // initialize debugger callbacks to get debug client and control interfaces
            nint procAddress = PInvoke.Kernel32.GetProcAddress(moduleHandle, "DebugCreate");
            if (procAddress == IntPtr.Zero)
            {
                int err = Marshal.GetLastPInvokeError();
                _log.Error($"{nameof(GetDebugCreateDelegate)}: GetProcAddress {debuggerDllFile} failed err={err}");
                return result;
            }

            return Tuple.Create(
                (DebuggerEngineImportedMethods.DebugCreate)Marshal.GetDelegateForFunctionPointer(
                procAddress, typeof(DebuggerEngineImportedMethods.DebugCreate)), moduleHandle);
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetDebugCreateDelegate)}: An exception occurred").Debug(ex);
            return result;
        }
    }

    /// <summary>
    /// Debug client output callback interface implementation
    /// </summary>
    private class FileOut : IDebugOutputCallbacks
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileOut" /> class.
        /// </summary>
        public FileOut() => _debugData = null;

        /// <summary>
        /// Debugger engine output callback method for the Windows symbol debug engine (dbgeng.dll)
        /// </summary>
        /// <param name="mask">Flags</param>
        /// <param name="text">Text</param>
        public void Output(int mask, string text) => _debugData += text;
    }

    /// <summary>
    /// Gets hash source by SHA256 from a file
    /// </summary>
    /// <param name="filename">File to get SHA256 hash from</param>
    /// <returns></returns>
    public static byte[] GetHashSha256(string filename)
    {
        using FileStream stream = File.OpenRead(filename);
        using SHA256 sha256 = SHA256.Create();
        return sha256.ComputeHash(stream);
    }

    /// <summary>
    /// Gets BSOD event data from BSOD minidump file
    /// </summary>
    /// <param name="dumpFilePath">BSOD minidump file path</param>
    /// <returns>BSOD event</returns>
    public BsodEvent GetBsodDataFromDump(string dumpFilePath) => GetBsodDataFromDump(dumpFilePath, null);

    /// <summary>
    /// Gets BSOD event data from BSOD minidump file
    /// </summary>
    /// <param name="dumpFilePath">BSOD minidump file path</param>
    /// <param name="bugCheckTime">Timestamp of the bugcheck if available</param>
    /// <returns>BSOD event</returns>
    public BsodEvent GetBsodDataFromDump(string dumpFilePath, Timestamp bugCheckTime)
    {
        // The interface ID passed to DebugCreate is held in a variable named for a device property
        // key. The same object is then cast to both IDebugClient and IDebugControl.
        var devPropKeyDeviceService = new Guid("27fe5639-8407-4f47-8364-ee118fb08ac8");
        (DebuggerEngineImportedMethods.DebugCreate debugCreate, nint moduleHandle) = GetDebugCreateDelegate();

        // The library is freed in the finally block on every return path, including when loading
        // failed and the handle is zero.
        var autoFreeLibrary = new Sdk.Common.Disposable(() => PInvoke.Kernel32.FreeLibrary(moduleHandle));

        try
        {
            if (debugCreate is null)
            {
                _log.Error($"{nameof(GetBsodDataFromDump)}: null DebugCreate delegate");
                return null;
            }

            // The result of DebugCreate is not checked. A failure surfaces as an exception from
            // the cast or from the calls below.
            debugCreate(ref devPropKeyDeviceService, out object interfaceObject);
            DebuggerEngineImportedMethods.DebuggerClient = (IDebugClient)interfaceObject;
            DebuggerEngineImportedMethods.DebuggerControl = (IDebugControl)interfaceObject;
            // Building FileOut clears the shared static _debugData. Concurrent calls would
            // therefore overwrite each other's output.
            DebuggerEngineImportedMethods.DebuggerOutput = new FileOut();
            DebuggerEngineImportedMethods.DebuggerClient.SetOutputCallbacks(DebuggerEngineImportedMethods.DebuggerOutput);

            // Use debug client interface to open the dump with the debugger callbacks
            DebuggerEngineImportedMethods.DebuggerClient.OpenDumpFile(dumpFilePath);

            // Parse debugger output using the debugger control interface
            DebuggerEngineImportedMethods.DebuggerControl.WaitForEvent(0, -1);
            DebuggerEngineImportedMethods.DebuggerControl.Execute(0, ".thread", 0);
            DebuggerEngineImportedMethods.DebuggerControl.Execute(0, ".cxr", 0);
            // The "kb" command emits the STACK_TEXT-style frames with "RetAddr" and "Call Site"
            // that the parser looks for. ".bugcheck" emits the "Bugcheck code" and "Arguments"
            // lines, so these commands must keep running in this order.
            DebuggerEngineImportedMethods.DebuggerControl.Execute(0, "kb", 0);
            DebuggerEngineImportedMethods.DebuggerControl.Execute(0, ".bugcheck", 0);
            DebuggerEngineImportedMethods.DebuggerControl.WaitForEvent(0, -1);

            try
            {
                var symbolDefaultLocalCache = new DirectoryInfo(
                    Path.Join(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        DefaultSymbolLocalCacheDirName));

                // The symbol cache beside the assembly is removed after each run, but only when it
                // is a real directory and not a link. Deleting through a link could remove content
                // outside the cache.
                if (!symbolDefaultLocalCache.IsSymLink())
                {
                    symbolDefaultLocalCache.Delete(true);
                }
                else
                {
                    _log.Error($"{nameof(GetBsodDataFromDump)}: {symbolDefaultLocalCache} is a junction or symbolic link");
                }
            }
            catch (Exception ex)
            {
                _log.Error($"{nameof(GetBsodDataFromDump)}: An " +
                    "exception occurred deleting symbol's default local cache folder").Debug(ex);
            }

            _log.Trace("GetBsodDataFromDump: full DebuggerOutput for parsing: " + _debugData);

            BsodEvent bsodEvent = ParseBsodDumpData(_debugData);
            if (bsodEvent is null)
            {
                _log.Error("GetBsodDataFromDump: null BSOD dump data");
                return null;
            }

            bsodEvent.DumpFilePath = dumpFilePath;

            // Bug check time is timestamp of bugcheck, if unavailable generate a new timestamp from the mtime of the dump file
            try
            {
                // An explicit bug-check time takes priority. Otherwise the dump file's last write
                // time in UTC is used.
                bugCheckTime ??= Timestamp.FromDateTime(new FileInfo(dumpFilePath).LastWriteTimeUtc);

                bsodEvent.BugCheckTime = bugCheckTime;
            }
            catch (Exception ex)
            {
                _log.Error($"{nameof(GetBsodDataFromDump)}: An " +
                    "exception occurred getting BSOD bug check timestamp / debug session time").Debug(ex);
            }

            if (string.IsNullOrEmpty(bsodEvent.BugCheckTopDriverServiceName))
            {
                _log.Error("GetBsodDataFromDump: BSOD driver not found");
                return bsodEvent;
            }

            // Get driver image path from registry
            // HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\{bugCheckdriver.Service}, "ImagePath"
            string driverImagePath = GetDriverImagePathFromRegistry(bsodEvent.BugCheckTopDriverServiceName);
            if (string.IsNullOrEmpty(driverImagePath))
            {
                _log.Error("GetBsodDataFromDump: BSOD driver image path not found in registry");
                driverImagePath = GetDeviceDriverFileFullPathByPsapi(bsodEvent.BugCheckTopDriverServiceName);
                if (string.IsNullOrEmpty(driverImagePath))
                {
                    _log.Error("GetBsodDataFromDump: BSOD driver file path not found by PSAPI");
                    // An empty path makes the hash and version lookups below throw. Their catch
                    // blocks log this and leave those fields unset.
                    driverImagePath = string.Empty;
                }
            }

            bsodEvent.BugCheckTopDriverImagePath = driverImagePath;

            // Driver checksum
            try
            {
                string driverCheckSum = BitConverter.ToString(GetHashSha256(bsodEvent.BugCheckTopDriverImagePath));
                bsodEvent.BugCheckTopDriverChecksum = driverCheckSum;
            }
            catch (Exception ex)
            {
                _log.Error("GetBsodDataFromDump: An exception occurred getting BSOD checksum from driver image").Debug(ex);
            }

            // Get driver unique device info
            DeviceProperties bsodDriverDevice = GetDeviceProperties(bsodEvent.BugCheckTopDriverServiceName);

            // Attempt to find name and version of the driver by device information

            // FriendlyName: use as default name
            // DeviceDesc:   fallback to FriendlyName
            // DriverInfPath: use as fallback default name
            var serviceName = !string.IsNullOrEmpty(bsodDriverDevice.FriendlyName) == true ? bsodDriverDevice.FriendlyName :
                              !string.IsNullOrEmpty(bsodDriverDevice.DeviceDesc) == true ? bsodDriverDevice.DeviceDesc :
                              !string.IsNullOrEmpty(bsodDriverDevice.DriverInfPath) == true ? bsodDriverDevice.DriverInfPath :
                              string.Empty;

            // DriverVersion: use as version
            var driverVersion = !string.IsNullOrEmpty(bsodDriverDevice.DriverVersion) == true ? bsodDriverDevice.DriverVersion : string.Empty;

            // Attempt to find name and version of the driver by the driver's image file path
            try
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(bsodEvent.BugCheckTopDriverImagePath);

                // FileDescription: use as default name
                if (string.IsNullOrEmpty(serviceName) == true && !string.IsNullOrEmpty(versionInfo.FileDescription) == true)
                {
                    serviceName = versionInfo.FileDescription;
                }

                // If Version not found in device, fallback on [File|Product]Version#
                if (string.IsNullOrEmpty(driverVersion) == true)
                {
                    // First, try to get ProductVersion#
                    if (!string.IsNullOrEmpty(versionInfo.ProductVersion))
                    {
                        (string productVersion, string error) = FileVersionInfoHelper.GetProductVersion(bsodEvent.BugCheckTopDriverImagePath);
                        driverVersion = productVersion;

                        if (!string.IsNullOrEmpty(error))
                        {
                            _log.Error($"{nameof(GetBsodDataFromDump)}: {error}");
                        }
                    }

                    // Second fallback, FileVersion
                    else if (string.IsNullOrEmpty(versionInfo.FileVersion) == false)
                    {
                        driverVersion = versionInfo?.FileVersion;
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error($"{nameof(GetBsodDataFromDump)}: An exception occurred getting BSOD driver friendly name and version from file version info for a physical driver file on disk").Debug(ex);
            }

            // Format the fields for Reliability Monitor, while limiting the initialization of new strings
            bsodEvent.BugCheckTopDriverFriendlyName = serviceName;
            bsodEvent.BugCheckTopDriverVersion = driverVersion;

            return bsodEvent;
        }
        finally
        {
            if (DebuggerEngineImportedMethods.DebuggerClient is not null)
            {
                Marshal.FinalReleaseComObject(DebuggerEngineImportedMethods.DebuggerClient);
            }

            DebuggerEngineImportedMethods.DebuggerClient = null;
            DebuggerEngineImportedMethods.DebuggerControl = null;
            DebuggerEngineImportedMethods.DebuggerOutput = null;
            autoFreeLibrary?.Dispose();
        }
    }

    /// <summary>
    /// Gets BSOD driver properties
    /// </summary>
    /// <param name="deviceService">Service value to enumerate</param>
    /// <returns>BSOD driver properties, or empty if error</returns>
    public static DeviceProperties GetDeviceProperties(string deviceService)
    {
        // DIGCF_ALLCLASSES
        const uint specifiers = 0x4;

        // Enumerate with class device interface guid empty
        Guid classGuid = Guid.Empty;
        nint devInfo = PInvoke.Setupapi.SetupDiGetClassDevs(
            ref classGuid, null, IntPtr.Zero, specifiers);
        // Both checks must be true for the list handle to be treated as invalid. That covers
        // INVALID_HANDLE_VALUE on 64-bit and 32-bit processes.
        if (devInfo.ToInt64() == -1 && devInfo.ToInt32() == -1)
        {
            return default;
        }

        // The device list is destroyed on every return after it has been created, including the
        // early return for a match.
        using var autoDestroyDeviceInfoList = new Sdk.Common.Disposable(() => PInvoke.Setupapi.SetupDiDestroyDeviceInfoList(devInfo));

        PInvoke.Setupapi.SpDevInfoData deviceInfoData = new PInvoke.Setupapi.SpDevInfoData { Size = (uint)Marshal.SizeOf<PInvoke.Setupapi.SpDevInfoData>() };
        // Enumeration ends when SetupDiEnumDeviceInfo returns false at the end of the list.
        for (uint i = default; PInvoke.Setupapi.SetupDiEnumDeviceInfo(devInfo, i, ref deviceInfoData); ++i)
        {
            // Get the very important service property
            string service = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceService);
            // Returns the first device whose service matches, ignoring case. Other devices that
            // use the same service are ignored.
            if (string.Equals(deviceService, service, StringComparison.OrdinalIgnoreCase))
            {
                return new DeviceProperties
                {
                    Service = service,
                    DeviceDesc = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceDeviceDesc),
                    Driver = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceDriver),
                    FriendlyName = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceFriendlyName),
                    DriverDate = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceDriverDate),
                    DriverVersion = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceDriverVersion),
                    DriverDesc = string.Empty,
                    DriverInfPath = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceInf),
                };
            }
        }

        return default;
    }

    /// <summary>
    /// Gets small memory dump directory path (default: %SystemRoot%\Minidump) from registry
    /// </summary>
    /// <returns>Small memory dump directory path or empty if error</returns>
    private string GetSmallMemoryDumpDirFromRegistry()
    {
        try
        {
            using (RegistryKey queryKey = RegistryHelper.OpenRegistryKeyFromFullName(CrashControlRegKey))
            {
                if (queryKey is null)
                {
                    _log.Error($"{nameof(GetSmallMemoryDumpDirFromRegistry)}: registry key '{CrashControlRegKey}' is not present");
                    return null;
                }

                // MinidumpDir: Optional: Type: REG_EXPAND_SZ: Default (not present): %SystemRoot%\Minidump
                string registrySmallMemoryDumpDir = queryKey.GetValue(MinidumpDir)?.ToString();
                if (string.IsNullOrEmpty(registrySmallMemoryDumpDir))
                {
                    _log.Error($"{nameof(GetSmallMemoryDumpDirFromRegistry)}: " +
                        $"registry key '{CrashControlRegKey}', value '{MinidumpDir}' is empty or not present");

                    return null;
                }

                return registrySmallMemoryDumpDir;
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetSmallMemoryDumpDirFromRegistry)}: " +
                $"An exception occurred getting small memory dump dir from registry").Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Gets small memory dump files (*.dmp) collection from small memory dump directory
    /// </summary>
    /// <returns>Small memory dump files collection, or null if error</returns>
    public List<FileInfo> GetSmallMemoryDumpFiles()
    {
        string smallMemoryDumpDirPath = GetSmallMemoryDumpDirFromRegistry();
        if (string.IsNullOrEmpty(smallMemoryDumpDirPath))
        {
            _log.Error($"{nameof(GetSmallMemoryDumpFiles)}: small memory dump dir is empty or not present");
            return null;
        }

        try
        {
            if (!Directory.Exists(smallMemoryDumpDirPath))
            {
                _log.Error($"{nameof(GetSmallMemoryDumpFiles)}: " +
                    $"small memory dump dir {smallMemoryDumpDirPath} not found");

                return null;
            }

            List<FileInfo> minidumpFiles = new List<FileInfo>();
            foreach (string minidumpFilename in Directory.EnumerateFiles(
                smallMemoryDumpDirPath, DumpFileWildcardExtension, SearchOption.TopDirectoryOnly))
            {
                minidumpFiles.Add(new FileInfo(minidumpFilename));
            }

            // An empty directory returns null, not an empty list, so callers see the same result
            // as for a failure.
            if (minidumpFiles.Count == 0)
            {
                _log.Error($"{nameof(GetSmallMemoryDumpFiles)}: " +
                    $"no small memory dump file in {smallMemoryDumpDirPath}");

                return null;
            }

            return minidumpFiles;
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetSmallMemoryDumpFiles)}: " +
                $"An exception occurred getting small memory dump dir from registry").Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Gets Kernel-Mode Memory dump settings HKLM\SYSTEM\CurrentControlSet\Control\CrashControl.CrashDumpEnabled
    /// </summary>
    /// <returns>Kernel-Mode Memory dump settings if OK, or none if no settings in registry or unknown if error</returns>
    public string GetKernelModeMemoryDumpSetting()
    {
        try
        {
            using (RegistryKey queryKey = RegistryHelper.OpenRegistryKeyFromFullName(CrashControlRegKey))
            {
                if (queryKey is null)
                {
                    _log.Error($"{nameof(GetKernelModeMemoryDumpSetting)}: registry key '{CrashControlRegKey}' is not present");
                    return "Unknown";
                }

                // CrashDumpEnabled: Optional: Type: REG_DWORD: Default (not present): 0
                object crashDumpEnabled = queryKey.GetValue(CrashDumpEnabled, null);
                // A REG_DWORD comes back as an int. Any other type, or a missing value, is
                // reported as "Unknown".
                if (crashDumpEnabled is not int)
                {
                    _log.Error($"{nameof(GetKernelModeMemoryDumpSetting)}: " +
                        $"can't get data of [{CrashControlRegKey}] \"{CrashDumpEnabled}\"");

                    return "Unknown";
                }

                // Reinterprets the bits as unsigned, so a negative int maps to a large value that
                // falls through to "Unknown".
                uint setting = System.BitConverter.ToUInt32(System.BitConverter.GetBytes((int)crashDumpEnabled), 0);
                switch (setting)
                {
                    case 0:
                        return "None (" + CrashDumpEnabled + "=0)";

                    case 1:
                        // FilterPages: Optional: Type: REG_DWORD: Default (not present): 0
                        object filterPages = queryKey.GetValue(FilterPages, null);
                        if (filterPages is int)
                        {
                            int filterPagesInt = (int)filterPages;
                            if (System.BitConverter.ToUInt32(System.BitConverter.GetBytes(filterPagesInt), 0) == 1 /* true */)
                            {
                                return "Active memory dump (" + CrashDumpEnabled + "=1, " + FilterPages + "=1)";
                            }
                        }

                        // FilterPages missing, or any value other than 1, gives a complete dump.
                        // The error is logged even when the value is present and 0.
                        _log.Error($"{nameof(GetKernelModeMemoryDumpSetting)}: " +
                            $"can't get data of [{CrashControlRegKey}] \"{FilterPages}\"");

                        return "Complete memory dump (" + CrashDumpEnabled + "=1)";

                    case 2:
                        return "Kernel memory dump (" + CrashDumpEnabled + "=2)";

                    case 3:
                        return "Small memory dump (" + CrashDumpEnabled + "=3)";

                    case 7:
                        return "Automatic memory dump (" + CrashDumpEnabled + "=7)";
                }

                return "Unknown";
            }
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(GetKernelModeMemoryDumpSetting)}: " +
                $"An exception occurred getting Kernel-Mode Memory Dump setting from registry").Debug(ex);
        }

        return "Unknown";
    }
}
