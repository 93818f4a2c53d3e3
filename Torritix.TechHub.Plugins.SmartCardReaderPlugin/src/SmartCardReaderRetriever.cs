/*
 * Finds smart card reader devices by setup class, then uses the WinSCard API to list the readers
 * known to the smart card service, connects to each reader, reads its vendor attributes, and
 * matches each reader to an enumerated device by comparing its interface-type attribute with the
 * device's bus-reported description. SmartCardReaderRetriever drives the sequence, and
 * SmartCardReaderDll wraps the native calls and holds the context and card handles that those
 * calls share. The calls must run in a fixed order: EstablishContext, then ListReaders, then
 * Connect, GetAttribute and Disconnect for each reader, and finally ReleaseContext. Readers that
 * fail to connect or match no device are logged and left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Represents an interface for retrieving SmartCard reader data.
    /// </summary>
    public interface ISmartCardReaderRetriever
    {
        /// <summary>
        /// Retrieves all SmartCard reader data.
        /// </summary>
        /// <returns>A list of SmartCardReaderDataEx objects representing all SmartCard reader data.</returns>
        List<SmartCardReaderDataEx> GetAllSmartCardReaderData();
    }

    /// <inheritdoc cref="SmartCardReaderPlugin"/>
    public class SmartCardReaderRetriever : DebugExProperty, ISmartCardReaderRetriever
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Class GUID passed to device enumeration so that only devices of this setup class are
        /// returned; the result is the pool that reader models are matched against.
        /// </summary>
        private const string SmartCardReaderGUID = "{50dd5230-ba8a-11d1-bf5d-0000f805f530}";
        /// <summary>
        /// One wrapper instance is reused for every reader, so its context and card handles carry
        /// over from call to call within a single retrieval.
        /// </summary>
        private readonly SmartCardReaderDll _smartCardReaderDll;

        /// <inheritdoc cref="SmartCardReaderRetriever"/>
        public SmartCardReaderRetriever(IDtpLog log) : base(log)
        {
            _log = log;
            _smartCardReaderDll = new SmartCardReaderDll(log);
        }

        /// <summary>
        /// Retrieves all SmartCard reader data.
        /// </summary>
        /// <returns>A list of SmartCardReaderDataEx objects representing all SmartCard reader data.</returns>
        public List<SmartCardReaderDataEx> GetAllSmartCardReaderData()
        {
            // GetAllDevInfoForClassGuid fills this list in place, and CreateSCReaderDataEx
            // searches it later to resolve each reader name to a device.
            var smartCardList = new List<DeviceInformation>();
            // call into DeviceEnumeration.cs to get all smart card device
            DeviceEnumeration.GetAllDevInfoForClassGuid(SmartCardReaderGUID, smartCardList);

            // Because of short-circuit order, EstablishContext runs only when at least one device
            // was enumerated. The null return is handled by the plugin, which turns it into an
            // empty result list.
            if (smartCardList == null || smartCardList.Count == 0 || !_smartCardReaderDll.EstablishContext())
            {
                _log.Debug("No Smartcard Reader found");
                return null;
            }

            // Each entry is a reader name as the smart card service reports it, and these are the
            // names that Connect accepts.
            var allReaders = _smartCardReaderDll.ListReaders();
            if (allReaders == null)
            {
                // The context opened above is released before the early return so that its handle
                // does not outlive the call.
                _smartCardReaderDll.ReleaseContext();
                _log.Debug("No Smartcard Reader found in ListReaders");
                return null;
            }

            // The capacity equals the reader count, but readers that produce null are skipped, so
            // the returned list can be shorter than this or even empty.
            var scDataList = new List<SmartCardReaderDataEx>(allReaders.Length);
            foreach (var reader in allReaders)
            {
                var scReaderData = CreateSCReaderDataEx(smartCardList, reader);
                if (scReaderData == null)
                {
                    _log.Error(SmartCardReaderPlugin.ErrorMessage)
                        .Debug($"{nameof(GetAllSmartCardReaderData)}: Fail to get this product {reader} info, skip to next.");
                    continue;
                }
                scDataList.Add(scReaderData);
            }

            // The context is released only after every reader has been handled, because Connect
            // needs the context handle.
            _smartCardReaderDll.ReleaseContext();
            return scDataList;
        }

        /// <summary>
        /// Creates a SmartCardReaderDataEx object based on the provided smart card list and reader name.
        /// </summary>
        /// <param name="smartCardList">The list of DeviceInformation objects representing smart cards.</param>
        /// <param name="readerName">The name of the smart card reader.</param>
        /// <returns>A SmartCardReaderDataEx object representing the data of the specified smart card reader.</returns>
        private SmartCardReaderDataEx CreateSCReaderDataEx(List<DeviceInformation> smartCardList, string readerName)
        {
            try
            {
                // A failed connection is turned into an exception so that the catch below logs it
                // and returns null, while the finally block still runs Disconnect.
                if (!_smartCardReaderDll.Connect(readerName))
                {
                    _log.Error(SmartCardReaderPlugin.ErrorMessage)
                        .Debug($"Unknown error during Connect to smart card reader {readerName}");
                    throw new NotSupportedException("Unknown error during Connect to smart card reader");
                }

                // The vendor interface type serves both as the reported model and as the key for
                // finding the matching enumerated device.
                var model = _smartCardReaderDll.GetAttribute((uint)SmartCardReaderDll.SmartCardAttribute.VendorInterfaceType);
                var deviceInstanceId = string.Empty;
                var deviceType = string.Empty;
                var friendlyName = string.Empty;
                foreach (var device in smartCardList)
                {
                    // The comparison ignores case, and the loop stops at the first match, so when
                    // two devices share one description, both readers resolve to the first device.
                    if (string.Equals(device.BusReportedDeviceDesc, model, StringComparison.OrdinalIgnoreCase))
                    {
                        deviceInstanceId = device.DeviceId;
                        var indexOfFirstBackslash = deviceInstanceId.IndexOf(@"\", StringComparison.Ordinal);
                        // The device type is the text before the first backslash plus " Reader";
                        // for example, the ID USB\VID_1234&PID_5678\ABC gives "USB Reader".
                        deviceType = $"{deviceInstanceId.Substring(0, indexOfFirstBackslash)} Reader";
                        friendlyName = device.Name;
                        break;
                    }
                }

                // An empty instance ID means no device matched the model, so this reader name is
                // treated as a driver only and is skipped.
                if (deviceInstanceId == string.Empty)
                {
                    _log.Error(SmartCardReaderPlugin.ErrorMessage)
                        .Debug($"{readerName} is not a Smart Card Reader, only a driver");
                    return null;
                }

                // GetAttribute returns an empty string on failure, so a missing vendor name or
                // serial number leaves those fields empty instead of dropping the reader.
                var manufacturerVal = _smartCardReaderDll
                    .GetAttribute((uint)SmartCardReaderDll.SmartCardAttribute.VendorName);
                var serialNumber = _smartCardReaderDll
                    .GetAttribute((uint)SmartCardReaderDll.SmartCardAttribute.VendorInterfaceSerialNumber);

                // The item ID is derived from the device instance ID, and the plugin compares
                // against this value when a single item is requested.
                var scReaderData = new SmartCardReaderDataEx
                {
                    ItemId = new ItemId($"SmartCard_{deviceInstanceId}"),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new SmartCardReaderData()
                    {
                        Name = readerName,
                        DeviceName = friendlyName,
                        DeviceInstanceId = deviceInstanceId,
                        DeviceDescription = readerName,
                        Manufacturer = manufacturerVal,
                        SerialNumber = serialNumber,
                        Model = model,
                        DeviceType = deviceType
                    }
                };

                scReaderData.Data.Capability.Add("CardReader");

                return scReaderData;
            }
            catch (Exception e)
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug($"{nameof(CreateSCReaderDataEx)}: " +
                           $"An exception occurred while creating {nameof(SmartCardReaderDataEx)} : {e}");
                return null;
            }
            finally
            {
                // This runs on every path, including the connect failure and the return for an
                // unmatched reader, so the card is disconnected before the next reader reuses the
                // same wrapper.
                _smartCardReaderDll.Disconnect();
            }
        }
    }

    /// <summary>
    /// Represents a DLL for handling SmartCard Reader operations in TPM.
    /// </summary>
    internal class SmartCardReaderDll
    {
        private readonly IDtpLog _log;
        private const int NoError = 0;
        /// <summary>
        /// The context handle is set by EstablishContext, used by ListReaders and Connect, and
        /// reset to zero by ReleaseContext.
        /// </summary>
        private nint _handleContext;
        /// <summary>
        /// The card handle is written by Connect and used by GetAttribute and Disconnect for the
        /// reader connected at that moment.
        /// </summary>
        private nint _handleCard;
        private const uint VendorInfo = 1;

        /// <summary>
        /// These attributes are defined in WinSCard.h, SCARD_ATTR_VENDOR_IFD_VERSION can't be used.
        /// </summary>
        public enum SmartCardAttribute : uint
        {
            /// <summary>
            /// Each ID puts the class in the high 16 bits and the tag in the low bits. For example,
            /// VendorName is (1 &lt;&lt; 16) | 0x0100 = 0x10100, and VendorInterfaceSerialNumber is
            /// 0x10103.
            /// </summary>
            VendorName = (VendorInfo << 16) | 0x0100,
            VendorInterfaceType = (VendorInfo << 16) | 0x0101,
            VendorInterfaceVersion = (VendorInfo << 16) | 0x0102,
            VendorInterfaceSerialNumber = (VendorInfo << 16) | 0x0103,
        }

        /// <summary>
        /// Constructor of <see cref="SmartCardReaderDll"/> class
        /// </summary>
        /// <param name="log">object instance of <see cref="IDtpLog"/></param>
        public SmartCardReaderDll(IDtpLog log)
        {
            _log = log;
            _handleContext = nint.Zero;
            _handleCard = nint.Zero;
        }

        /// <summary>
        /// Establish SCard Context.  We should be able to call this once per session.
        /// </summary>
        public bool EstablishContext()
        {
            uint scope = (int)PInvoke.WinSCard.SCARD_SCOPE.SCARD_SCOPE_USER;
            // On success the native call writes the new context into _handleContext through the
            // out parameter.
            int retval = PInvoke.WinSCard.SCardEstablishContext(scope, nint.Zero, nint.Zero, out _handleContext);
            if (retval == NoError)
            {
                _log.Debug("SCard.EstablishContext(User) is established");
                return true;
            }
            else
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug(string.Format("EstablishContext failed with 0x{0:X8}.", retval));
                return false;
            }
        }
        public bool ReleaseContext()
        {
            // The handle is set to zero before the result is checked, so a second call returns
            // true without making another native call.
            if (_handleContext != nint.Zero)
            {
                int retval = PInvoke.WinSCard.SCardReleaseContext(_handleContext);
                _handleContext = nint.Zero;
                if (retval == NoError)
                {
                    _log.Debug("SCard.ReleaseContext successful");
                    return true;
                }
                else
                {
                    _log.Error(SmartCardReaderPlugin.ErrorMessage)
                        .Debug($"SCard.ReleaseContext returned error: {retval}");
                    return false;
                }
            }
            return true;
        }

        public string[] ListReaders()
        {
            int Len = 0;
            string[] readers = null;
            // The first call passes no buffer so that the API reports only the required length in
            // Len; the second call then fills a buffer of exactly that size.
            int retval = PInvoke.WinSCard.SCardListReaders(_handleContext, null, null, ref Len);

            if (retval == NoError)
            {
                byte[] bytes = new byte[Len];
                retval = PInvoke.WinSCard.SCardListReaders(_handleContext, null, bytes, ref Len);
                // The data is a multi-string in which names are separated by NUL and ended by two
                // NULs. For example, for A\0B\0\0, Len is 5, the substring keeps A\0B, and Split
                // yields A and B. A Len of 2 or less leaves readers null, which the retriever
                // treats as having no readers.
                if (retval == NoError && Len > 2)
                {
                    // take off the last two trailing NULLs from the return data
                    readers = Encoding.ASCII.GetString(bytes).Substring(0, Len - 2).Split('\0');
                }
            }
            else
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug(string.Format("Error: List readers failed with 0x{0:X8}.", retval));
            }
            return readers;
        }

        /// <summary>
        /// Only the five listed return codes cause a retry in direct mode with an undefined
        /// protocol; any other error from the shared attempt is returned as a failure without a
        /// retry.
        /// </summary>
        public bool Connect(string readerName)
        {
            // Connect using Shared mode. Shared mode relies only on Get Attribute commands.
            int retval = PInvoke.WinSCard.SCardConnect(_handleContext,
                                                                                    readerName,
                                                                                    (uint)PInvoke.WinSCard.SCARD_SHARE.SCARD_SHARE_SHARED,
                                                                                    (uint)(PInvoke.WinSCard.SCARD_PROTOCOL_FLAGS.SCARD_PROTOCOL_T0
                                                                                        | PInvoke.WinSCard.SCARD_PROTOCOL_FLAGS.SCARD_PROTOCOL_T1),
                                                                                    out _handleCard,
                                                                                    out var _);
            // Some readers don't support Shared mode connection.
            // In this case, modify the connect to use direct mode, but this mode doesn't support any commands but control, and will need to use specific driver commands.
                if ((retval == (int)WINERROR.SCARD_W_REMOVED_CARD) || 
                    (retval == (int)WINERROR.SCARD_E_NOT_READY )|| 
                    (retval == (int)WINERROR.SCARD_E_NO_SMARTCARD) || 
                    (retval == (int)WINERROR.SCARD_W_UNRESPONSIVE_CARD)  ||
                    (retval == (int)WINERROR.SCARD_W_UNSUPPORTED_CARD))
                {
                    _log.Warning(string.Format("Error: SCardConnect failed with 0x{0:X8} on reader '{1}', try to connect it with SCARD_SHARE_DIRECT instead.", retval, readerName));
                    retval = PInvoke.WinSCard.SCardConnect(_handleContext,
                                                                                            readerName,
                                                                                            (uint)PInvoke.WinSCard.SCARD_SHARE.SCARD_SHARE_DIRECT,
                                                                                            (uint)PInvoke.WinSCard.SCARD_PROTOCOL_FLAGS.SCARD_PROTOCOL_UNDEFINED,
                                                                                            out _handleCard,
                                                                                            out var _);
                }

                if (retval != NoError)
                {
                    _log.Error(SmartCardReaderPlugin.ErrorMessage)
                        .Debug(string.Format("Error: SCardConnect failed with 0x{0:X8}.", retval));
                }
                else
                {
                    _log.Debug("SCardConnect successful");
                }

            // Success requires both a zero retval and a non-zero handle, so a handle left from an
            // earlier connect does not count as connected.
            if (retval != NoError || _handleCard == nint.Zero)
            {
                return false;
            }
            return true;
        }

        public void Disconnect()
        {
            // A failed disconnect is logged but does not throw, so it cannot hide the result
            // already returned from the enclosing try block.
            int retval = PInvoke.WinSCard.SCardDisconnect(_handleCard, (uint)PInvoke.WinSCard.SCARD_DISPOSITION.SCARD_LEAVE_CARD);
            if (retval != NoError)
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug(string.Format("Error: SCardDisconnect failed with 0x{0:X8}.", retval));
            }
        }

        public string GetAttribute(uint attributeID)
        {
            byte[] retBuffer = null;
            int bufferLen = 0;
            string attributeVal = string.Empty;

            int retval = PInvoke.WinSCard.SCardGetAttrib(_handleCard,
                attributeID,
                retBuffer, ref bufferLen);
            // The size query is accepted either when it succeeds or when it reports a non-zero
            // length despite an error code; only an error together with a zero length stops here.
            if (retval != NoError && bufferLen == 0)
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug($"SCardGetAttr for {attributeID} error: " + retval.ToString());
                return string.Empty;
            }

            // The buffer is sized from the reported length, and the second call updates bufferLen
            // to the byte count actually written, which limits the decode below.
            retBuffer = new byte[bufferLen];
            retval = PInvoke.WinSCard.SCardGetAttrib(_handleCard,
                attributeID,
                retBuffer, ref bufferLen);

            if (retval == NoError)
            {
                // The returned bytes are decoded and trailing NULs from the driver are removed,
                // so they do not affect the model comparison.
                attributeVal = Encoding.UTF8.GetString(retBuffer, 0, bufferLen).TrimEnd('\0');
            }
            else
            {
                _log.Error(SmartCardReaderPlugin.ErrorMessage)
                    .Debug($"SCardGetAttr for {attributeID} error: " + retval.ToString());
            }

            // Every failure path gives an empty string rather than null, so callers can compare or
            // store the result directly.
            return attributeVal;
        }
    }
}
