/*
 * Wraps exports of the native deviceq.dll, each of which returns a pointer to a
 * protobuf-serialized buffer and writes its byte length to an out parameter. Each wrapper copies
 * the buffer into a managed array, parses it with the generated Protobuf parser, and then releases
 * the native memory through DQDelete in a finally block. Abi covers app crash and hang bucketing
 * over a from/to range and storage, while NvmAbi covers the NVMe crates and reuses Abi.Delete.
 * Time converts between protobuf Timestamps, DateTime and nanoseconds since the Unix epoch.
 */
using Torritix.Serdes;
using Torritix.Serdes.Nvme;
using Torritix.Serdes.Wevt;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Runtime.InteropServices;


namespace Torritix.DeviceQuery
{
    public static class Abi
    {
        /// <summary>
        /// Returns a pointer to a serialized AppCrashEvents buffer and writes its length in bytes
        /// to rs.
        /// </summary>
        [DllImport("deviceq.dll", EntryPoint = "DQBucketizeAppCrashEvents")]
        private static extern nint DQBucketizeAppCrashEvents(out int rs, long from, long to);

        [DllImport("deviceq.dll", EntryPoint = "DQBucketizeAppHangEvents")]
        private static extern nint DQBucketizeAppHangEvents(out int rs, long from, long to);

        [DllImport("deviceq.dll", EntryPoint = "DQDelete")]
        private static extern void DQDelete(nint p);

        [DllImport("deviceq.dll", EntryPoint = "DQNewStorage")]
        private static extern nint DQNewStorage(out int rs);

        /// <summary>
        /// from and to are passed to the native call unchanged. A zero length means there are no
        /// events, so this returns an empty message before any copy or Delete, rather than failing.
        /// </summary>
        public static AppCrashEvents BucketizeAppCrashEvents(long from, long to)
        {
            var p = DQBucketizeAppCrashEvents(out var n, from, to);
            if (n == 0)
            {
                return new AppCrashEvents();
            }

            try
            {
                // Copying into a managed array first means the native buffer can be released in
                // finally even when ParseFrom throws on malformed bytes.
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return AppCrashEvents.Parser.ParseFrom(pb);
            }
            finally
            {
                Delete(p);
            }
        }

        /// <summary>
        /// Follows the same steps as BucketizeAppCrashEvents but parses AppHangEvents, and likewise
        /// returns an empty message when the length is zero.
        /// </summary>
        public static AppHangEvents BucketizeAppHangEvents(long from, long to)
        {
            var p = DQBucketizeAppHangEvents(out var n, from, to);
            if (n == 0)
            {
                return new AppHangEvents();
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return AppHangEvents.Parser.ParseFrom(pb);
            }
            finally
            {
                Delete(p);
            }
        }

        /// <summary>
        /// Frees a buffer returned by one of the deviceq.dll exports. NvmAbi calls this as well, so
        /// both classes release their buffers through the same DQDelete path.
        /// </summary>
        public static void Delete(nint p)
        {
            DQDelete(p);
        }

        /// <summary>
        /// Unlike the bucketize methods, a zero length here is treated as a native failure, so this
        /// throws InternalException instead of returning an empty Storage.
        /// </summary>
        public static Storage NewStorage()
        {
            var p = DQNewStorage(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNewStorage)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return Storage.Parser.ParseFrom(pb);
            }
            finally
            {
                Delete(p);
            }
        }
    }

    /// <summary>
    /// Raised by the wrappers in this file when a native export reports a zero-length buffer.
    /// </summary>
    [Serializable]
    public class InternalException : Exception
    {
        public InternalException()
        { }
        public InternalException(string message) : base(message)
        { }
    }

    /// <summary>
    /// Each method runs the same native call, copy, parse and free sequence as Abi. A zero length
    /// always throws InternalException, so callers never receive an empty crate.
    /// </summary>
    public static class NvmAbi
    {
        [DllImport("deviceq.dll", EntryPoint = "DQNvmNewControllerCrate")]
        private static extern nint DQNvmNewControllerCrate(out int rs);

        [DllImport("deviceq.dll", EntryPoint = "DQNvmNewHealthCrate")]
        private static extern nint DQNvmNewHealthCrate(out int rs);

        [DllImport("deviceq.dll", EntryPoint = "DQNvmNewCustomizedHealthCrate")]
        private static extern nint DQNvmNewCustomizedHealthCrate(out int rs);

        [DllImport("deviceq.dll", EntryPoint = "DQNvmNewHostMetadataCrate")]
        private static extern nint DQNvmNewHostMetadataCrate(out int rs);

        [DllImport("deviceq.dll", EntryPoint = "DQNvmNewPersistentEventLogCrate")]
        private static extern nint DQNvmNewPersistentEventLogCrate(out int rs);

        public static ControllerCrate NewControllerCrate()
        {
            var p = DQNvmNewControllerCrate(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNvmNewControllerCrate)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return ControllerCrate.Parser.ParseFrom(pb);
            }
            finally
            {
                Abi.Delete(p);
            }
        }

        public static HealthCrate NewHealthCrate()
        {
            var p = DQNvmNewHealthCrate(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNvmNewHealthCrate)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return HealthCrate.Parser.ParseFrom(pb);
            }
            finally
            {
                Abi.Delete(p);
            }
        }

        public static CustomizedHealthCrate NewCustomizedHealthCrate()
        {
            var p = DQNvmNewCustomizedHealthCrate(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNvmNewCustomizedHealthCrate)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return CustomizedHealthCrate.Parser.ParseFrom(pb);
            }
            finally
            {
                Abi.Delete(p);
            }
        }

        public static HostMetadataCrate NewHostMetadataCrate()
        {
            var p = DQNvmNewHostMetadataCrate(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNvmNewHostMetadataCrate)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return HostMetadataCrate.Parser.ParseFrom(pb);
            }
            finally
            {
                Abi.Delete(p);
            }
        }

        public static PersistentEventLogCrate NewPersistentEventLogCrate()
        {
            var p = DQNvmNewPersistentEventLogCrate(out var n);
            if (n == 0)
            {
                throw new InternalException($"{nameof(DQNvmNewPersistentEventLogCrate)}() failed.");
            }

            try
            {
                var pb = new byte[n];
                Marshal.Copy(p, pb, 0, n);
                return PersistentEventLogCrate.Parser.ParseFrom(pb);
            }
            finally
            {
                Abi.Delete(p);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Builds a UTC DateTime from the Unix-epoch seconds and then adds the nanos as 100 ns
        /// ticks.
        /// </summary>
        public static DateTime ToDateTime(Timestamp timestamp)
        {
            long seconds = timestamp.Seconds;
            int nanoseconds = timestamp.Nanos;

            // Convert seconds to DateTime
            var utcDateTime = DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

            // Integer division drops any remainder below 100 ns. For example, Seconds 1 and Nanos
            // 250 gives the epoch plus one second plus 2 ticks, and the trailing 50 ns are lost.
            return utcDateTime.AddTicks(nanoseconds / 100);
        }

        /// <summary>
        /// Subtracts the ticks of 1970-01-01 UTC and scales each 100 ns tick to nanoseconds.
        /// t0.Kind is not consulted, so the ticks are used as they stand. For example, one second
        /// after the epoch is 10,000,000 ticks, which gives 1,000,000,000. Dates before 1970 give
        /// negative values.
        /// </summary>
        public static long ToNanoTime(this DateTime t0)
        {
            var unixEpoch = new DateTime(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0, kind: DateTimeKind.Utc);
            // The multiplication is unchecked, so results fit in a long only up to about the year
            // 2262; later dates wrap around.
            return (t0.Ticks - unixEpoch.Ticks) * 100L;
        }
    }
}
