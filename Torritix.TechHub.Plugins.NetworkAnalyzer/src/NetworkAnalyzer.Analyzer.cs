/*
 * Builds one network analysis per device from collected samples: for each device in the time
 * window it pairs the dynamic counter samples with the device's static adapter info and sums
 * counter deltas between consecutive samples. It adds up activity time over samples where byte
 * counters moved, and copies WWAN details when a matching device instance exists. Per-application
 * usage samples for the same adapter name are then merged into per-app totals and overall byte
 * counts. AnalyzeNetworkData drives this, calling FillDefaultValue and
 * GetPackageCountBetweenLastSample for each sample pair, then
 * AggregateAppDataUsageForSingleAdapter, which flushes each app's total through
 * AddTotalUsageToResult.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Google.Protobuf.WellKnownTypes;


    /// <summary>
    /// Network Analyzer Main class
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class NetworkAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{9e77c51e-f43a-4562-9511-4ab516e454f0}";

        private const string Name = "Network Analyzer";

        private const string LogId = "NetworkAnlz";

        private const string Description = "Analyze the network info";


        /// <summary>
        /// The base class receives LogId.
        /// </summary>
        public NetworkAnalyzer(IAgent s) : base(LogId)
        {
        }

        /// <summary>
        /// Analyze Network dynamic data
        /// </summary>
        /// <param name="itemId">Target device</param>
        /// <param name="fromTime">From time stamp</param>
        /// <param name="toTime">To time stamp</param>
        /// <param name="dependencies">The analysis need consume data</param>
        /// <param name="ct">Cancellation token</param>
        [BaseAnalyzer.AnalysisMethod]
        private List<AnalysisDatatypeItem<NetworkAnalysis>> AnalyzeNetworkData(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, NetworkAnalysisConsumingData dependencies, CancellationToken ct)
        {
            // Only the dependency bundle and its static and dynamic collections are checked here;
            // WWAN and data-usage collections are read with null-conditional access further down.
            if (dependencies == null)
            {
                throw new ArgumentException($"{nameof(dependencies)}: input data for analysis is null");
            }

            if (!dependencies.NetworkStaticInfo.Any())
            {
                throw new ArgumentException("dependencies.NetworkStaticInfo");
            }

            if (!dependencies.NetworkDynamicInfo.Any())
            {
                throw new ArgumentException("dependencies.NetworkDynamicInfo");
            }

            Dictionary<ItemId, NetworkAnalysis> dictionary = new Dictionary<ItemId, NetworkAnalysis>();
            // Keeps samples whose timestamps fall inside the window, both ends inclusive, and
            // groups them per device. GroupBy keeps input order within each group, so the deltas
            // below follow the order the samples were supplied in; nothing here sorts them by
            // time.
            var groups = dependencies.NetworkDynamicInfo
                .Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime)
                .GroupBy(x => x.ItemId)
                .Where(x => itemId.IsAll || x.Key == itemId);

            foreach (var dynamicInfos in groups)
            {
                // Uses the first static sample for this device; a device with no static info
                // yields no result at all.
                var networkStaticInfo = dependencies.NetworkStaticInfo.FirstOrDefault(x => x.ItemId == dynamicInfos.FirstOrDefault()?.ItemId)?.Data;
                if (networkStaticInfo == null)
                {
                    continue;
                }

                // TotalActivityTime starts as a zero Duration so the later additions have a value
                // to add to.
                NetworkAnalysis result = new NetworkAnalysis
                {
                    AdapterName = networkStaticInfo.AdapterName,
                    MACAddress = networkStaticInfo.MACAddress,
                    PhysicalMedium = networkStaticInfo.PhysicalMedium,
                    DeviceInstanceId = networkStaticInfo.DeviceInstanceId,
                    TotalActivityTime = new Duration() { },
                };

                // WWAN details are matched by device instance id; if the WWAN collection is null
                // or has no match, IMEI and model stay unset.
                var wwanStaticInfo = dependencies.WWANStaticData?.FirstOrDefault(x => x.Data.DeviceInstanceId == networkStaticInfo.DeviceInstanceId)?.Data;
                if (wwanStaticInfo != null)
                {
                    result.IMEINumber = wwanStaticInfo.IMEINumber;
                    result.Model = wwanStaticInfo.Model;
                }

                // The first sample only sets the baseline and adds nothing, so a device with a
                // single sample in the window reports zero counts and zero activity time.
                NetworkDynamicInfo? lastData = null;
                foreach (var (dynamicInfo, interval) in dynamicInfos.Select(x => (x.Data, x.Interval)))
                {
                    if (lastData == null)
                    {
                        lastData = dynamicInfo;
                        continue;
                    }

                    // Missing counters in the current sample are filled from the previous one, so
                    // a gap adds zero and the next delta is taken against the carried value.
                    // Example: sent 100, then null (filled to 100, adds 0), then 150 adds 50.
                    var data = FillDefaultValue(lastData, dynamicInfo);
                    result.SentPacketCount += GetPackageCountBetweenLastSample(data.NumberOfPacketsSent, lastData.NumberOfPacketsSent);
                    result.ReceivedPacketCount += GetPackageCountBetweenLastSample(data.NumberOfPacketsReceived, lastData.NumberOfPacketsReceived);
                    result.DiscardedOutgoingPacketCount += GetPackageCountBetweenLastSample(data.NumberOfOutPacketsDiscarded, lastData.NumberOfOutPacketsDiscarded);
                    result.ErroneousOutgoingPacketCount += GetPackageCountBetweenLastSample(data.NumberOfOutPacketsError, lastData.NumberOfOutPacketsError);
                    result.DiscardedIncomingPacketCount += GetPackageCountBetweenLastSample(data.NumberOfInPacketsDiscarded, lastData.NumberOfInPacketsDiscarded);
                    result.ErroneousIncomingPacketCount += GetPackageCountBetweenLastSample(data.NumberOfInPacketsError, lastData.NumberOfInPacketsError);

                    // The current sample's interval counts as active time when either byte counter
                    // changed since the previous sample; a missing interval adds zero.
                    if (data.BytesSent != lastData.BytesSent || data.BytesReceived != lastData.BytesReceived)
                    {
                        result.TotalActivityTime += Duration.FromTimeSpan(interval.HasValue ? interval.Value : TimeSpan.Zero);
                    }

                    // Moves the baseline forward; data is the same object as dynamicInfo, already
                    // filled in.
                    lastData = data;
                }

                AggregateAppDataUsageForSingleAdapter(dependencies, networkStaticInfo.AdapterName, ref result);

                // The key of each group's first element equals the group key, and group keys are
                // distinct, so Add meets no duplicate key.
                dictionary.Add(dynamicInfos.FirstOrDefault()?.ItemId, result);
            }

            // Each result is stamped with the current UTC time, not with a sample time.
            return dictionary.Select(x => new AnalysisDatatypeItem<NetworkAnalysis>(x.Value, x.Key, DateTimeOffset.UtcNow)).ToList();
        }

        /// <summary>
        /// Returns the growth of a cumulative counter between two samples. Either value missing
        /// gives 0. A drop is read as a counter restart, and the current value is taken as the
        /// count since then: previous 500, current 40 gives 40; previous 100, current 160 gives 60.
        /// </summary>
        internal static long GetPackageCountBetweenLastSample(long? currentValue, long? previousValue)
        {
            if (!currentValue.HasValue || !previousValue.HasValue)
            {
                return 0;
            }

            var packageCountDiff = (currentValue - previousValue);
            if ((long)packageCountDiff < 0)
            {
                return currentValue.Value;
            }

            return (currentValue - previousValue).Value;
        }

        /// <summary>
        /// Mutates newData in place, replacing each null counter with the old sample's value, and
        /// returns the same instance.
        /// </summary>
        internal static NetworkDynamicInfo FillDefaultValue(NetworkDynamicInfo oldData, NetworkDynamicInfo newData)
        {
            newData.NumberOfPacketsSent = newData.NumberOfPacketsSent ?? oldData.NumberOfPacketsSent;
            newData.NumberOfPacketsReceived = newData.NumberOfPacketsReceived ?? oldData.NumberOfPacketsReceived;
            newData.NumberOfOutPacketsDiscarded = newData.NumberOfOutPacketsDiscarded ?? oldData.NumberOfOutPacketsDiscarded;
            newData.NumberOfOutPacketsError = newData.NumberOfOutPacketsError ?? oldData.NumberOfOutPacketsError;
            newData.NumberOfInPacketsDiscarded = newData.NumberOfInPacketsDiscarded ?? oldData.NumberOfInPacketsDiscarded;
            newData.NumberOfInPacketsError = newData.NumberOfInPacketsError ?? oldData.NumberOfInPacketsError;
            newData.BytesSent = newData.BytesSent ?? oldData.BytesSent;
            newData.BytesReceived = newData.BytesReceived ?? oldData.BytesReceived;

            return newData;
        }

        /// <summary>
        /// Merges per-app usage for one adapter. Samples whose adapter name matches and whose app
        /// list is non-empty are flattened, entries without a module path are dropped, and entries
        /// are sorted by path so that the entries for one app sit next to each other.
        /// </summary>
        private static void AggregateAppDataUsageForSingleAdapter(NetworkAnalysisConsumingData dependencies, string adapterName, ref NetworkAnalysis result)
        {
            var appDataUsage = dependencies.NetworkDataUsageInfo?
                .Where(x => x.Data?.AppDataUsage is not null && x.Data?.AppDataUsage.Any() == true && x.Data?.AdapterName == adapterName) // only to get network usage which has the adapter name consistent
                .SelectMany(sublist => sublist.Data.AppDataUsage.Where(x => !string.IsNullOrEmpty(x.ModulePath))) // extract app information from all network usage samples
                .OrderBy(x => x.ModulePath) // order by module path (for e.g. App1.exe => 1.1, 1.2, 1.3; App2.exe => 2.1, 2.2, 2.3)
                .ToList(); // convert to list

            // With no usable usage data the result keeps its existing byte totals and app list.
            if (appDataUsage?.Any() != true)
            {
                return;
            }

            // Empty paths were filtered out, so the first entry never matches this starting value
            // and always opens a new total.
            var lastModulePath = string.Empty;
            ApplicationInfoWithNetworkUsage? totalAppDataUsage = null;

            // loop every element in the app
            foreach (var appDataUsageItem in appDataUsage)
            {
                if (!appDataUsageItem.ModulePath.Equals(lastModulePath, StringComparison.OrdinalIgnoreCase))
                {
                    // Flushes the previous app's total before starting the next; on the first
                    // entry the total is null and nothing is added.
                    AddTotalUsageToResult(totalAppDataUsage, ref result);

                    // Name and version details come from the first entry of each run; later
                    // entries for the same path only add bytes.
                    totalAppDataUsage = new ApplicationInfoWithNetworkUsage()
                    {
                        Name = appDataUsageItem.Name,
                        ModulePath = appDataUsageItem.ModulePath,
                        ProductVersion = appDataUsageItem.ProductVersion,
                        ProductName = appDataUsageItem.ProductName,
                        FileDescription = appDataUsageItem.FileDescription,
                        FileVersion = appDataUsageItem.FileVersion,
                        IPv4ReceivedTotalInBytes = appDataUsageItem.IPv4ReceivedTotalInBytes,
                        IPv4SentTotalInBytes = appDataUsageItem.IPv4SentTotalInBytes,
                        IPv6ReceivedTotalInBytes = appDataUsageItem.IPv6ReceivedTotalInBytes,
                        IPv6SentTotalInBytes = appDataUsageItem.IPv6SentTotalInBytes,
                    };

                    lastModulePath = appDataUsageItem.ModulePath;
                }
                else
                {
                    // Same path, ignoring case, as the running total, so this sample's byte counts
                    // are added to it.
                    totalAppDataUsage!.IPv4ReceivedTotalInBytes += appDataUsageItem.IPv4ReceivedTotalInBytes;
                    totalAppDataUsage!.IPv4SentTotalInBytes += appDataUsageItem.IPv4SentTotalInBytes;
                    totalAppDataUsage!.IPv6ReceivedTotalInBytes += appDataUsageItem.IPv6ReceivedTotalInBytes;
                    totalAppDataUsage!.IPv6SentTotalInBytes += appDataUsageItem.IPv6SentTotalInBytes;
                }
            }

            // The last app's total is flushed here because the loop only flushes when the path
            // changes.
            AddTotalUsageToResult(totalAppDataUsage, ref result);
        }

        /// <summary>
        /// Adds IPv4 and IPv6 bytes into the adapter totals and records the app: IPv4 received 1000
        /// plus IPv6 received 200 adds 1200 to TotalBytesReceived.
        /// </summary>
        internal static void AddTotalUsageToResult(ApplicationInfoWithNetworkUsage? totalAppDataUsage, ref NetworkAnalysis result)
        {
            if (totalAppDataUsage == null)
            {
                return;
            }

            result.TotalBytesReceived += totalAppDataUsage.IPv4ReceivedTotalInBytes + totalAppDataUsage.IPv6ReceivedTotalInBytes;
            result.TotalBytesSent += totalAppDataUsage.IPv4SentTotalInBytes + totalAppDataUsage.IPv6SentTotalInBytes;
            result.AppsDataUsage.Add(totalAppDataUsage);
        }

        /// <summary>
        /// Holds the four sample collections the analysis reads; only the static and dynamic
        /// network collections are required to be non-empty.
        /// </summary>
        [BaseAnalyzer.AnalysisDependencies]
        private record NetworkAnalysisConsumingData(
                IEnumerable<CollectionSample<WWANStaticData>> WWANStaticData,
                IEnumerable<CollectionSample<NetworkStaticInfo>> NetworkStaticInfo,
                IEnumerable<CollectionSample<NetworkDynamicInfo>> NetworkDynamicInfo,
                IEnumerable<CollectionSample<NetworkDataUsageInfo>> NetworkDataUsageInfo);
    }
}
