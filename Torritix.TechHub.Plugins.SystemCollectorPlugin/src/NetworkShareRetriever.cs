/*
 * Lists the local machine's shares through the Netapi32 NetShareEnum call and wraps each one in a
 * NetworkShareInfoEx with an id, a collection time and the share details. The private fetch method
 * copies the unmanaged level-2 entries into managed ShareInfo2 structs and then frees the native
 * buffer. The public method maps those structs to records, and any exception yields null rather
 * than a partial list.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using PInvoke;
using System.Runtime.InteropServices;
using static PInvoke.Netapi32;

namespace Torritix.TechHub.Plugins
{
    public class NetworkShareRetriever : DebugExProperty, INetworkShareRetriever
    {
        #region Private Fields
        private readonly IDtpLog _log;
        #endregion

        #region Constructor
        public NetworkShareRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }
        #endregion

        #region Public Methods
        /// <inheritdoc/>
        public IEnumerable<NetworkShareInfoEx>? GetAllNetworkShareInfo()
        {
            string[] capability = { "NetworkShare", "Security", "Software" };
            try
            {
                var result = new List<NetworkShareInfoEx>();

                // Sample Output:
                //
                //  prefix\Path      Attributes Remark
                //  ADMIN$           Special    Remote Admin
                //  C$               Special    Default share
                //  Everything share Text       My Remarks

                IList<ShareInfo2> shares = FetchNetworkSharesInfo(Environment.MachineName);
                foreach (var share in shares)
                {

                    // The id drops every "$", so "C$" becomes "NetworkShare_C" and "ADMIN$"
                    // becomes "NetworkShare_ADMIN"; two shares that differ only by "$" get the
                    // same id. IsAdministrative is true when ShareType is exactly 0x80000000 or
                    // when its low byte is 3, as in 0x80000003.
                    result.Add(new NetworkShareInfoEx()
                    {
                        ItemId = new ItemId("NetworkShare_" + share.NetName?.Replace("$", string.Empty)),
                        CollectionTime = DateTime.UtcNow,
                        Data = new NetworkShareInfo()
                        {
                            Name = share.NetName,
                            Path = share.Path,
                            Description = share.Remark,
                            ActiveConnections = (uint)share.CurrentUsers,
                            IsAdministrative = (share.ShareType == 0x80000000) || ((share.ShareType & 0xFF) == 3),
                            Capability = { capability }
                        }
                    });

                }

                return result;
            }
            catch (Exception ex)
            {
                // Only the exception text is logged, at debug level; callers receive null.
                _log.Error("Failure during the collection of Operating System information.").Debug($"{nameof(GetAllNetworkShareInfo)}: {ex}");
                return null;

            }
        }
        #endregion

        #region Private Methods
        ///
        /// Using P/Invoke and the Netapi32 to get the network shares
        /// 
        private static List<ShareInfo2> FetchNetworkSharesInfo(string serverName)
        {
            List<ShareInfo2> shares = new List<ShareInfo2>();
            int read, total;
            var resumeHandle = 0;

            var ptr = IntPtr.Zero;

            // Level 2 fills the buffer with ShareInfo2 entries. A preferred length of -1 asks for
            // all entries in one call, and a resumeHandle of 0 starts from the first share.
            NetShareEnum(serverName, 2, out ptr, -1, out read, out total, ref resumeHandle);

            if (read > 0)
            {
                // Entries lie back to back in the buffer, so entry i is read at the buffer start
                // plus i times the struct size.
                var structSize = Marshal.SizeOf(typeof(ShareInfo2));
                var ptrOffset = ptr.ToInt64();
                for (var i = 0; i < read; i++)
                {
                    var newIntPtr = new IntPtr(ptrOffset);
                    shares.Add((ShareInfo2)Marshal.PtrToStructure(newIntPtr, typeof(ShareInfo2))!);
                    ptrOffset = ptrOffset + structSize;
                }
            }

            // Runs after every entry has been copied into managed memory, and also when no entry
            // was read.
            NetApiBufferFree(ptr);
            return shares;
        }
        #endregion
    }
}
