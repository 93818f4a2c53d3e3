/*
 * Reads dock information through a DockApiInvoker and returns it as strings. Each public method
 * allocates an 8192-byte buffer, pins it for the length of the invoker call and unpins it in a
 * finally block. A nonzero result code or any exception is logged and turned into an empty string,
 * so callers see failure only as empty output.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class DockApiCaller : IDockApiCaller
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Created once in the constructor and shared by every call; GetDockData and GetDockInfo
        /// return an empty string if it is null.
        /// </summary>
        private readonly DockApiInvoker _dockApiInvoker = null;

        // Default Dock info buffer size
        private readonly uint _dockBufferSizeBytes = 8192;

        public DockApiCaller(IDtpLog log)
        {
            _log = log;
            // Create DockAPI invoker instance without internal Logger
            _dockApiInvoker = new DockApiInvoker(_log, useInternalLogger: false);
        }

        public string GetDockData()
        {
            if (_dockApiInvoker == null)
            {
                _log?.Error("GetDockData DockApi invoker is null");
                return string.Empty;
            }

            byte[] buffer = new byte[_dockBufferSizeBytes];
            // Pinning keeps the buffer at a fixed address while the invoker uses it; the handle
            // must be freed in the finally block, otherwise the array stays pinned and is never
            // collected.
            GCHandle pinnedArray = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            // Passed by reference with the buffer size; whatever the invoker writes back is not
            // read afterwards.
            uint originalLen = _dockBufferSizeBytes;
            // Output capacity is double the buffer, 16384 characters, used both as the
            // StringBuilder capacity and as the limit passed to the invoker.
            uint len = _dockBufferSizeBytes * 2;
            StringBuilder dockInfo = new StringBuilder((int)len);
            try
            {
                int result = _dockApiInvoker.GetDockDataString(buffer, ref originalLen, dockInfo, len);
                // Zero means success; any other code is logged and yields an empty string.
                if (result != 0)
                {
                    _log?.Error($"{nameof(GetDockData)} returns with error {result}");
                    return string.Empty;
                }
                return dockInfo.ToString();
            }
            catch (Exception ex)
            {
                _log?.Error($"{nameof(GetDockData)} failed with error {ex}");
            }
            finally
            {
                pinnedArray.Free();
            }
            // Reached only after an exception was caught and logged.
            return string.Empty;
        }

        public string GetDockInfo()
        {
            if (_dockApiInvoker == null)
            {
                _log?.Error("GetDockInfo DockApi invoker is null");
                return string.Empty;
            }

            // Passed by reference to the invoker; the value it holds afterwards is not used here.
            byte firmwaresCount = 0;
            byte[] buffer = new byte[_dockBufferSizeBytes];
            GCHandle pinnedArray = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            uint len = _dockBufferSizeBytes * 2;
            StringBuilder dockInfo = new StringBuilder((int)len);
            try
            {
                int result = _dockApiInvoker.GetDockInfoString(ref firmwaresCount, buffer, dockInfo, len);
                if (result != 0)
                {
                    _log?.Error($"{nameof(GetDockInfo)} returns with error {result}");
                    return string.Empty;
                }
                return dockInfo.ToString();
            }
            catch (Exception ex)
            {
                _log?.Error($"{nameof(GetDockInfo)} failed with error {ex}");
            }
            finally
            {
                pinnedArray.Free();
            }
            return string.Empty;
        }

        public string GetDockTelemetryJsonData(ref ushort dockTelemetryJsonDataLength)
        {
            // Reset first so every failure path leaves the caller's length at zero.
            dockTelemetryJsonDataLength = 0;
            byte[] buffer = new byte[_dockBufferSizeBytes];
            GCHandle pinnedArray = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                int result = _dockApiInvoker.GetDockTelemetryData(buffer);
                if (result != 0)
                {
                    _log?.Error($"{nameof(GetDockTelemetryJsonData)} returns with error {result}");
                    return string.Empty;
                }
                // The first two bytes hold the payload length, read in the machine's byte order;
                // the JSON text starts at offset 2.
                dockTelemetryJsonDataLength = BitConverter.ToUInt16(buffer, 0);
                // Decoding is capped at the 8190 bytes after the header: a header of 300 decodes
                // bytes 2 to 301, while 9000 decodes only 8190, yet the returned length still
                // reports 9000.
                return Encoding.UTF8.GetString(buffer, 2, (int)Math.Min(dockTelemetryJsonDataLength, _dockBufferSizeBytes - 2));
            }
            catch (Exception ex)
            {
                _log?.Error($"{nameof(GetDockTelemetryJsonData)} failed with error {ex}");
            }
            finally
            {
                pinnedArray.Free();
            }
            return string.Empty;
        }
    }
}
