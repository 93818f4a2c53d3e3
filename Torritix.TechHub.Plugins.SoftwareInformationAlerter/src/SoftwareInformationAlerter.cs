/*
 * Turns time-stamped BIOS and operating-system samples into change alerts through two alert
 * methods that share one pattern. Each method rejects an empty sample set, sorts the samples by
 * timestamp, and compares each sample with the one before it. Every difference in the compared
 * version value yields one alert that holds the previous and current values, the later sample's
 * item id, and the current UTC time.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The Software Information Alerter
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class SoftwareInformationAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Identifier passed to the DtpPlugin attribute together with Name and Description.
        /// </summary>
        private const string Id = "{60f88257-7f58-4230-8626-3f49c441d856}";
        private const string Name = "Software Information Alerter";
        /// <summary>
        /// Passed to the base class by the constructor.
        /// </summary>
        private const string LogId = "SwIfAlrt";
        private const string Description = "Software Information Alerter";

        public SoftwareInformationAlerter(IAgent agent) : base(LogId)
        {
        }

        /// <summary>
        /// Carries the BIOS samples that EvaluateBiosVersionChangeAlert reads.
        /// </summary>
        [AlertDependencies]
        private record BiosVersionChangeAlertDependencies(IEnumerable<CollectionSample<BiosInfo>> BiosInfo);

        /// <summary>
        /// Carries the operating-system samples that EvaluateOperatingSystemChange reads.
        /// </summary>
        [AlertDependencies]
        private record OperatingSystemChangeDependencies(IEnumerable<CollectionSample<OperatingSystemInfo>> OsInfo);

        [AlertMethod]
        private List<AlertDatatypeItem<BiosVersionChangeAlert>> 
            EvaluateBiosVersionChangeAlert(ItemId itemId, 
                                           BiosVersionChangeAlertParameters parameters,
                                           BiosVersionChangeAlertDependencies dependencies,
                                           CancellationToken ct)
        {
            // Even one sample is enough to pass this check, though one sample can never produce an
            // alert.
            if (!dependencies.BiosInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(BiosInfo));
            }

            // Sorting makes adjacent entries consecutive in time; OrderBy is stable, so samples
            // with equal timestamps keep their input order.
            CollectionSample<BiosInfo>[] orderedSamples = dependencies.BiosInfo.OrderBy(x=>x.Timestamp).ToArray();

            // Range(1, n - 1) yields indices 1 to n - 1, so each index is compared with the entry
            // before it; with one sample the range is empty and the list is empty. For versions A,
            // A, B, B, A, indices 2 and 4 differ, giving alerts A to B and B to A.
            return Enumerable.Range(1, orderedSamples.Length - 1)
                             .Where(i => orderedSamples[i - 1].Data.BiosFullVersion != orderedSamples[i].Data.BiosFullVersion)
                             .Select(i => 
                                new AlertDatatypeItem<BiosVersionChangeAlert>(new BiosVersionChangeAlert()
                                {
                                    PreviousBiosVersion = orderedSamples[i - 1].Data.BiosFullVersion,
                                    CurrentBiosVersion = orderedSamples[i].Data.BiosFullVersion
                                },
                                orderedSamples[i].ItemId,
                                DateTimeOffset.UtcNow)).ToList();
        }


        [AlertMethod]
        private List<AlertDatatypeItem<OperatingSystemChangeAlert>>
            EvaluateOperatingSystemChange(ItemId itemId,
                                          OperatingSystemChangeAlertParameters parameters,
                                          OperatingSystemChangeDependencies dependencies,
                                          CancellationToken ct)
        {
            if (!dependencies.OsInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(OperatingSystemInfo));
            }

            // Ordered by timestamp for the same reason as the BIOS samples.
            CollectionSample<OperatingSystemInfo>[] orderedSamples = dependencies.OsInfo.OrderBy(x => x.Timestamp).ToArray();

            // Applies the same pairwise comparison to OSVersion, so n samples give at most n - 1
            // alerts.
            return Enumerable.Range(1, orderedSamples.Length - 1)
                             .Where(i => orderedSamples[i - 1].Data.OSVersion != orderedSamples[i].Data.OSVersion)
                             .Select(i =>
                                new AlertDatatypeItem<OperatingSystemChangeAlert>(new OperatingSystemChangeAlert()
                                {
                                    PreviousOperatingSystem = orderedSamples[i - 1].Data.OSVersion,
                                    CurrentOperatingSystem = orderedSamples[i].Data.OSVersion
                                },
                                orderedSamples[i].ItemId,
                                DateTimeOffset.UtcNow)).ToList();
        }
    }
}
