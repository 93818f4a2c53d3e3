using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using MbnApi;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Defines methods for retrieving and managing Wireless Wide Area Network (WWAN) devices and their information.
/// </summary>
public interface IWWANUtility
{
    /// <summary>
    /// Retrieves interface and capability data for all connected WWAN (Wireless Wide Area Network) devices.
    /// </summary>
    /// <remarks>This method uses the Mobile Broadband (MBN) API to query connected WWAN interfaces and their
    /// capabilities. The method may return null if no WWAN devices are connected or if the query is not
    /// supported. All returned objects must be properly released using <see cref="System.Runtime.InteropServices.Marshal.ReleaseComObject"/>
    /// when no longer needed.</remarks>
    /// <returns>An array of <see cref="IMbnConnection"/> objects representing the connected WWAN interfaces and their
    /// capabilities. Returns <see langword="null"/> if no devices are found or if the query is not possible.</returns>
    IMbnConnection[]? GetImbInterfaceData();

    /// <summary>
    /// Retrieves the PnP device ID for a WWAN interface based on its interface description and device ID.
    /// </summary>
    /// <remarks>This method utilizes the Common Information Model (CIM) to query the system for network
    /// adapter details.  If the interface description is null or empty, the method returns the provided <paramref
    /// name="deviceID"/> without querying CIM.</remarks>
    /// <param name="interfaceDescription">The description of the network interface, used to locate the corresponding device in the CIM instance.  This parameter
    /// filters the search to match devices whose <c>InterfaceDescription</c> contains this value.</param>
    /// <param name="deviceID">The device ID of the network adapter.  This parameter is used as a fallback and as part of the search criteria in
    /// the CIM query.  If the PnP device ID cannot be retrieved, this value is returned as a fallback.</param>
    /// <returns>The PnP device ID of the WWAN interface if found; otherwise, the provided <paramref name="deviceID"/>.</returns>
    string GetWWanPnPDeviceIdOrDefault(string interfaceDescription, string deviceID);

    /// <summary>
    /// Retrieves the interface associated with the specified connection ID.
    /// </summary>
    /// <param name="connection">The connection to retrieval the interface information.
    /// This should be <see cref="IMbnConnection.InterfaceID"/> from an active connection.
    /// Passing an invalid or empty ID may result in an exception.</param>
    /// <returns>An <see cref="IMbnInterface"/> instance if the connection ID is valid; otherwise, <see langword="null"/>.</returns>
    IMbnInterface? GetMobileInterface(IMbnConnection connection);

    /// <summary>
    /// Tries to execute a getter action and logs any exception that occurs.
    /// </summary>
    /// <param name="getter">The action to execute which retrieves a value.</param>
    /// <param name="name">The name of the value being retrieved.</param>
    void TryGet(Action getter, string name);
}

/// <summary>
/// Provides utility methods for interacting with Wireless Wide Area Network (WWAN) devices.
/// </summary>
public class WWANUtility : DebugExProperty, IWWANUtility
{
    private readonly IDtpLog _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="WWANUtility"/> class.
    /// </summary>
    /// <param name="log">The logger instance to use for logging messages.</param>
    public WWANUtility(IDtpLog log)
        : base(log)
    {
        _log = log;
    }

    /// <summary>
    /// Retrieves interface and capability data for all connected WWAN (Wireless Wide Area Network) devices.
    /// </summary>
    /// <remarks>This method uses the Mobile Broadband (MBN) API to query connected WWAN interfaces and their
    /// capabilities. The method may return null if no WWAN devices are connected or if the query is not
    /// supported. All returned objects must be properly released using <see cref="System.Runtime.InteropServices.Marshal.ReleaseComObject"/>
    /// when no longer needed.</remarks>
    /// <returns>An array of <see cref="IMbnConnection"/> objects representing the connected WWAN interfaces and their
    /// capabilities. Returns <see langword="null"/> if no devices are found or if the query is not possible.</returns>
    public IMbnConnection[]? GetImbInterfaceData()
    {
        // The MBN connection manager is created by CLSID through COM. If the class cannot be
        // resolved, creation throws, the error is logged and null is returned.
        object? netManObj;
        try
        {
            netManObj = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("BDFEE05C-4418-11DD-90ED-001C257CCFF1"))!);
        }
        catch (Exception ex)
        {
            _log.Verbose($"GetImbInterfaceData: An exception occurred as create connection manager: {ex.Message} ");
            return null;
        }

        if (netManObj == null)
        {
            return null;
        }

        try
        {
            var connectionInfo = netManObj as IMbnConnectionManager;
            if (connectionInfo != null)
            {
                // GetConnections returns a SAFEARRAY of IUnknown, and this cast depends on the
                // marshalling attribute that types its elements as IMbnConnection.
                return (IMbnConnection[])connectionInfo.GetConnections();
            }
        }
        catch (Exception ex)
        {
            // When no modem is present, the query throws. This is logged as verbose because it is
            // expected, not an error.
            _log.Verbose($"GetImbInterfaceData: An exception occurred as no WWAN device connected: {ex.Message} ");
        }

        return null;
    }

    /// <summary>
    /// Retrieves the PnP device ID for a WWAN interface based on its interface description and device ID.
    /// </summary>
    /// <remarks>This method utilizes the Common Information Model (CIM) to query the system for network
    /// adapter details.  If the interface description is null or empty, the method returns the provided <paramref
    /// name="deviceID"/> without querying CIM.</remarks>
    /// <param name="interfaceDescription">The description of the network interface, used to locate the corresponding device in the CIM instance.  This parameter
    /// filters the search to match devices whose <c>InterfaceDescription</c> contains this value.</param>
    /// <param name="deviceID">The device ID of the network adapter.  This parameter is used as a fallback and as part of the search criteria in
    /// the CIM query.  If the PnP device ID cannot be retrieved, this value is returned as a fallback.</param>
    /// <returns>The PnP device ID of the WWAN interface if found; otherwise, the provided <paramref name="deviceID"/>.</returns>
    public string GetWWanPnPDeviceIdOrDefault(string interfaceDescription, string deviceID)
    {
        if (string.IsNullOrEmpty(interfaceDescription))
        {
            return deviceID;
        }

        // The description is wrapped in wildcards for a substring match, and both values are
        // escaped so quotes or backslashes in them cannot break the WQL string.
        var wmiQuery = $"MSFT_NetAdapter WHERE InterfaceDescription Like '%%{EscapeWql(interfaceDescription)}%%' and DeviceID = '{EscapeWql(deviceID)}'";

        try
        {
            var cimHelper = new SmarterWmiHelper(@"root\StandardCimv2", wmiQuery);
            using var nets = cimHelper?.Get();
            // Materializing the list before the using scope ends keeps the rows readable once the
            // result set is disposed.
            var wini = nets?.ToList();

            // 只能获取第一个元素的值
            return wini?.First().GetValueOrDefault<string>("PNPDeviceID", null) ?? deviceID;
        }
        catch (Exception ex)
        {
            // Any query failure falls back to the plain device ID, so this method returns a
            // non-null string whenever deviceID is non-null.
            _log.Error($"GetWWanPnPDeviceIdOrDefault: An exception occurred as get PnPDeviceId: {ex.Message} ");
        }

        return deviceID;
    }

    /// <summary>
    /// Retrieves the interface associated with the specified connection ID.
    /// </summary>
    /// <param name="connection">The connection to retrieval the interface information.
    /// This should be <see cref="IMbnConnection.InterfaceID"/> from an active connection.
    /// Passing an invalid or empty ID may result in an exception.</param>
    /// <returns>An <see cref="IMbnInterface"/> instance if the connection ID is valid; otherwise, <see langword="null"/>.</returns>
    public IMbnInterface? GetMobileInterface(IMbnConnection connection)
    {
        if (connection == null)
        {
            return null;
        }

        IMbnInterface? mInterface = null;
        try
        {
            // A new interface manager is created on each call. If the cast fails or GetInterface
            // throws, the error is logged and null is returned.
            mInterface = (Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("BDFEE05B-4418-11DD-90ED-001C257CCFF1"))!) as IMbnInterfaceManager)!.GetInterface(connection.InterfaceID);
        }
        catch (Exception ex)
        {
            _log.Error($"GetMobileInterface: An exception occurred as get MobileInterface: {ex.Message} ");
        }

        return mInterface;
    }

    /// <summary>
    /// Tries to execute a getter action and logs any exception that occurs.
    /// </summary>
    /// <param name="getter">The action to execute which retrieves a value.</param>
    /// <param name="name">The name of the value being retrieved.</param>
    public void TryGet(Action getter, string name)
    {
        try
        {
            getter();
        }
        catch (Exception ex)
        {
            // The getter's exception is logged and swallowed, so the caller cannot tell whether
            // the assignment happened.
            _log.Error($"failed to retrieve value for '{name}'").Debug(ex.Message);
        }
    }

    private static string? EscapeWql(string? value)
    {
        // Backslashes are doubled before quotes are escaped. The reverse order would double the
        // backslash just added for each quote.
        return value?.Replace("\\", "\\\\").Replace("'", "\\'");
    }
}
