/*
 * Turns timestamped hardware samples into change alerts, one alerter per hardware property: a
 * Bluetooth MAC address, a baseboard EPPID and a system model name. Each alerter checks that it
 * has samples, orders them by timestamp, and compares each value with the one just before it. Each
 * pair that differs becomes one alert holding the previous and current value. The Bluetooth
 * alerter first splits samples into per-item series. The other two treat all their samples as one
 * series.
 */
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
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The GUID and names here repeat the Id, Name and Description constants below, so a change to
    /// one should be made to the other.
    /// </summary>
    [DtpPlugin("{43f3f120-d172-48e3-8917-16c169e4349c}", "Hardware Information Alerter", "Hardware Information Alerter")]
    public class HardwareInformationAlerter : BaseAlerterPlugin
    {
        #region Constants

        private const string Id = "{43f3f120-d172-48e3-8917-16c169e4349c}";
        private const string Name = "Hardware Information Alerter";
        /// <summary>
        /// Short tag handed to the base class through the constructor.
        /// </summary>
        private const string LogId = "HwIfAlrt";
        private const string Description = "Hardware Information Alerter";

        #endregion Constants

        #region Public Constructors

        /// <summary>
        /// The agent argument is accepted but not stored or used; only the log tag reaches the base
        /// class.
        /// </summary>
        public HardwareInformationAlerter(IAgent agent)
            : base(LogId)
        {
        }

        #endregion Public Constructors

        #region Alerter Functions

        [AlertMethod]
        private List<AlertDatatypeItem<BluetoothMacChangeAlert>> BluetoothMacChangeAlerter(ItemId itemId, BluetoothMacChangeAlertParameters parameters, BluetoothMacChangeDependencies dependencies, CancellationToken ct)
        {
            // An empty sample set raises the dependency exception instead of returning an empty
            // list, so callers can tell no data from no change.
            if (!dependencies.BluetoothStaticInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(BluetoothStaticInfo));
            }

            // Samples are grouped so each key's series is compared only with itself, and each
            // alert carries that group's key as its item id.
            return GroupSamplesByItemId(dependencies.BluetoothStaticInfo.ToList())
                                                .SelectMany(itemSamples =>
                                                {
                                                    // Sorting by timestamp makes the comparison follow
                                                    // collection order; only the MAC address is kept for
                                                    // comparison.
                                                    var orderedSample = itemSamples.Value.OrderBy(x => x.Timestamp).Select(x => x.Data.MacAddress).ToArray();

                                                    // Indices run from 1 to Length - 1, so each compares
                                                    // a value with its predecessor. One sample gives an
                                                    // empty range and no alert. For example, A, A, B, A
                                                    // gives alerts at index 2 (A to B) and index 3 (B to
                                                    // A). The alert time is the moment of evaluation,
                                                    // not the sample's timestamp.
                                                    return Enumerable.Range(1, orderedSample.Length - 1)
                                                                     .Where((index) => orderedSample[index - 1] != orderedSample[index])
                                                                     .Select((index) => new AlertDatatypeItem<BluetoothMacChangeAlert>
                                                                     (
                                                                        new BluetoothMacChangeAlert
                                                                        {
                                                                            PreviousMacAddress = orderedSample[index - 1],
                                                                            CurrentMacAddress = orderedSample[index],
                                                                        },
                                                                        itemSamples.Key,
                                                                        DateTimeOffset.UtcNow
                                                                     ));
                                                })
                                                .ToList();
        }

        [AlertMethod]
        private List<AlertDatatypeItem<MotherboardChangeAlert>> MotherboardChangeAlerter(ItemId itemId, MotherboardChangeAlertParameters parameters, MotherboardChangeDependencies dependencies, CancellationToken ct)
        {
            // As with the Bluetooth alerter, no samples means an exception rather than an empty
            // result.
            if (!dependencies.SystemboardInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(SystemboardInfo));
            }
            // Samples are not grouped by item here, so every sample joins one time-ordered series
            // of EPPID values.
            var orderedSample = dependencies.SystemboardInfo.OrderBy(x => x.Timestamp).Select(x => x.Data.BaseboardEPPID).ToArray();

            // Works like the Bluetooth comparison. Each alert takes the item id of the first
            // sample as enumerated, not the itemId parameter.
            return Enumerable.Range(1, orderedSample.Length - 1)
                             .Where((i) => orderedSample[i - 1] != orderedSample[i])
                             .Select((i) => new AlertDatatypeItem<MotherboardChangeAlert>
                             (
                                new MotherboardChangeAlert
                                {
                                    PreviousBaseboardEPPID = orderedSample[i - 1],
                                    CurrentBaseboardEPPID = orderedSample[i],
                                },
                                dependencies.SystemboardInfo.FirstOrDefault().ItemId,
                                DateTimeOffset.UtcNow
                             ))
                             .ToList();
        }

        [AlertMethod]
        private List<AlertDatatypeItem<SystemModelChangeAlert>> SystemModelChangeAlerter(ItemId itemId, SystemModelChangeAlertParameters parameters, SystemModelChangeDependencies dependencies, CancellationToken ct)
        {
            // Throws on an empty sequence, the same as the other two alerters.
            if (!dependencies.SystemInformation.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(SystemInformation));
            }
            // The model is tracked through the Name field of the system information, ordered by
            // sample timestamp across all items together.
            var orderedSample = dependencies.SystemInformation.OrderBy(x => x.Timestamp).Select(x => x.Data.Name).ToArray();

            // Same adjacent-pair scan: for names X, Y, Y this yields one alert, X to Y, stamped
            // with the current UTC time.
            return Enumerable.Range(1, orderedSample.Length - 1)
                             .Where((i) => orderedSample[i - 1] != orderedSample[i])
                             .Select((i) => new AlertDatatypeItem<SystemModelChangeAlert>
                             (
                                new SystemModelChangeAlert
                                {
                                    PreviousName = orderedSample[i - 1],
                                    CurrentName = orderedSample[i],
                                },
                                dependencies.SystemInformation.FirstOrDefault().ItemId,
                                DateTimeOffset.UtcNow
                             ))
                             .ToList();
        }

        #endregion Alerter Functions

        #region Alert Dependencies

        /// <summary>
        /// Dependency record for the BluetoothMacChange alert.
        /// </summary>
        [AlertDependencies]
        private record BluetoothMacChangeDependencies(IEnumerable<CollectionSample<BluetoothStaticInfo>> BluetoothStaticInfo);

        /// <summary>
        /// Dependency record for the MotherboardChange alert.
        /// </summary>
        [AlertDependencies]
        private record MotherboardChangeDependencies(IEnumerable<CollectionSample<SystemboardInfo>> SystemboardInfo);

        /// <summary>
        /// Dependency record for the SystemModelChange alert.
        /// </summary>
        [AlertDependencies]
        private record SystemModelChangeDependencies(IEnumerable<CollectionSample<SystemInformation>> SystemInformation);

        #endregion Alert Dependencies
    }
}
