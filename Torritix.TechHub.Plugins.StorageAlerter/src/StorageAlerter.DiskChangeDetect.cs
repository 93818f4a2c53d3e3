using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        [AlertMethod]
        List<AlertDatatypeItem<StorageDiskChangeDetectAlert>> EvaluateDiskChangeDetectAlert(ItemId itemId, DiskChangeDetectAlertParameters parameters, DiskChangeDectectAlertDependencies dependencies, CancellationToken ct)
        {
            //Check if we have all the data needed, if not, throw exception
            if (!dependencies.SmartStaticInfo.Any())
            {
                // Throwing here also keeps First and Last below from running on an empty sequence.
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartStaticInfo));
            }

            //Group the snaps by CollectionId and return a dictionary of CollectionId and list of CollectionSample<SmartStaticInfo>, with the key being the CollectionId
            // first collection snap will be the first element in the list, last collection snap will be the last element in the list
            Dictionary<CollectionId, List<CollectionSample<SmartStaticInfo>>> groupedByCollectionDiskChangeDetect = dependencies.SmartStaticInfo
                .GroupBy(sample => sample.CollectionId)
                .ToDictionary(group => group.Key, group => group.ToList());

            //Order the collection snaps by timestamp and Reverse the order of the collection snaps so that the latest collection snap is the first element in the list
            IEnumerable<CollectionId> collectionsById = groupedByCollectionDiskChangeDetect.OrderByDescending(collection => collection.Value.First().Timestamp).Select(collection => collection.Key);

            //Create a list of lists of CollectionSample<SmartStaticInfo> based off the groupedByCollection for each collection snap (collectionsById order is now establish)
            List<List<CollectionSample<SmartStaticInfo>>> collectionsByIdList = new List<List<CollectionSample<SmartStaticInfo>>>();

            // collectionsById is a lazy query, so it is re-sorted each time it is enumerated, here
            // and again for First and Last below.
            foreach (var collection in collectionsById)
            {
                collectionsByIdList.Add(groupedByCollectionDiskChangeDetect[collection]);
            }

            List<List<CollectionSample<SmartStaticInfo>>> collectionsToEvaluate;
            // Determine which collections to evaluate
            if (parameters.OnlyEvaluateFirstAndLast)
            {
                // First and Last come from the newest-first ordering, so this pair is latest then
                // earliest; with a single collection both entries are the same list.
                collectionsToEvaluate = new List<List<CollectionSample<SmartStaticInfo>>>
        {
            groupedByCollectionDiskChangeDetect[collectionsById.First()],
            groupedByCollectionDiskChangeDetect[collectionsById.Last()]
        };
            }
            else
            {
                collectionsToEvaluate = collectionsByIdList;
            }

            // Each change pairs the disks seen only in the earlier snap with those seen only in
            // the later one; either side may be empty.
            IEnumerable<(IEnumerable<CollectionSample<SmartStaticInfo>> drivePrevious, IEnumerable<CollectionSample<SmartStaticInfo>> driveCurrent)> diskChanges =
                FindDiskChangesBetweenCollection(collectionsToEvaluate);

            // Create alerts
            var alerts = new List<AlertDatatypeItem<StorageDiskChangeDetectAlert>>();

            foreach ((IEnumerable<CollectionSample<SmartStaticInfo>> drivePrevious, IEnumerable<CollectionSample<SmartStaticInfo>> driveCurrent) change in diskChanges)
            {
                var (drivePrevious, driveCurrent) = change;
                var driveAlert = new StorageDiskChangeDetectAlert();

                //Add all the relevant information to the alert
                driveAlert.PreviousRemovedDiskItemId.AddRange(drivePrevious.Select(sample => sample.ItemId.ToString()));
                driveAlert.CurrentInstalledDiskItemId.AddRange(driveCurrent.Select(sample => sample.ItemId.ToString()));
                // Recorded so consumers know whether intermediate collections were skipped, which
                // can hide a disk removed and re-added in between.
                driveAlert.OnlyEvaluateFirstAndLast = parameters.OnlyEvaluateFirstAndLast;

                // The alert is keyed to the first currently installed disk, falling back to the
                // first removed disk when nothing new was installed; the id may be null if both
                // sides are empty.
                alerts.Add(new AlertDatatypeItem<StorageDiskChangeDetectAlert>(driveAlert, driveCurrent.FirstOrDefault()?.ItemId ?? drivePrevious.FirstOrDefault()?.ItemId, DateTimeOffset.UtcNow));
            }

            return alerts;
        }

#if CLASHING_COPY
        // Left out: a second copy of the program erase cycle count alert. It reads a Threshold parameter and an
        // Analytic.PercentageUsed that stand nowhere; the copy in StorageAlerter.WearAndReadActivity.cs matches the datatypes and is built.
        [AlertMethod]
        List<AlertDatatypeItem<StorageHighProgramEraseCycleCountAlert>> EvaluateHighProgramEraseCycleCountAlert(ItemId itemId, HighProgramEraseCycleCountAlertParameters parameters, HighProgramEraseCycleCountAlertDependencies dependencies, CancellationToken ct)
        {
            // A missing threshold defaults to 10, compared against PercentageUsed as a percentage.
            double threshold = parameters.Threshold ?? 10;

            //Check if we have all the data needed, if not, throw exception
            if (!dependencies.SmartDynamicInfo.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.SmartDynamicInfo));
            }

            // A disk alerts only if every reading, not just the latest, has PercentageUsed at or
            // above the threshold, so one lower reading suppresses the alert. The ordering by
            // timestamp does not affect the All check.
            return dependencies.SmartDynamicInfo
                .GroupBy(d => d.ItemId)
                .ToDictionary(g => g.Key, g => g.ToList().OrderByDescending(d => d.Timestamp))
                .Where(g => g.Value.All(d => d.Analytic.PercentageUsed >= threshold))
                .Select(g => new AlertDatatypeItem<StorageHighProgramEraseCycleCountAlert>(new StorageHighProgramEraseCycleCountAlert(), g.Key, DateTimeOffset.UtcNow))
                .ToList();
        }
#endif

    }
}
