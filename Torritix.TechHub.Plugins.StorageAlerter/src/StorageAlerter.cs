/*
 * Finds disks added or removed between consecutive collections of disk samples, matching disks by
 * their Eppid. The method walks adjacent pairs of collection groups, treating the earlier group in
 * the input as current and the next one as prior. For each pair it builds the set difference both
 * ways and records one tuple for each pair that changed.
 */
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using DiskSample = Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyticsMethodRegistration<Torritix.TechHub.Metadata.AlertDatatypeMetadata>.CollectionSample<Torritix.TechHub.Datatypes.SmartStaticInfo>;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Storage alerter
    /// </summary>
    [DtpPlugin(Id, Name, Description = Description)]
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        #region Private Constants

        private const string Id = "{349842b8-0c8f-4bdd-aee7-5c4395a47786}";
        private const string Name = "Storage Alerter";
        private const string LogId = "StorAlrt";
        private const string Description = "Storage Alerter";

        #endregion

        /// <summary>
        /// Returns (removed, installed) sample lists, one tuple per changed adjacent pair, in input
        /// order; fewer than two groups gives an empty list.
        /// </summary>
        private IEnumerable<(IEnumerable<DiskSample>, IEnumerable<DiskSample>)> FindDiskChangesBetweenCollection(IEnumerable<IEnumerable<DiskSample>> diskGroupedByCollectionIdAndSortedByTime)
        {
            // Materialised once so indexing works and the input is enumerated a single time.
            var diskGroups = diskGroupedByCollectionIdAndSortedByTime.ToArray();
            var output = new List<(IEnumerable<DiskSample>, IEnumerable<DiskSample>)>();

            for (int i = 1; i < diskGroups.Length; i++)
            {
                // Index i-1 is current and i is prior, so three groups compare (0,1) then (1,2).
                var currentDisk = diskGroups[i - 1];
                var priorDisk = diskGroups[i];

                // Blank Eppids are skipped and Except drops duplicates; for prior {A,B} and
                // current {B,C}, A is removed and C installed.
                var removedDisks = priorDisk.Select(s => s.Data.Eppid).Where(s => !string.IsNullOrWhiteSpace(s)).Except(currentDisk.Select(s => s.Data.Eppid));
                var installedDisks = currentDisk.Select(s => s.Data.Eppid).Where(s => !string.IsNullOrWhiteSpace(s)).Except(priorDisk.Select(s => s.Data.Eppid));

                if (removedDisks.Any() || installedDisks.Any())
                {
                    var removedDiskData = new List<DiskSample>();
                    List<DiskSample> installedDiskData;

                    if (removedDisks.Any())
                    {
                        foreach (var removedDiskEppid in removedDisks)
                        {
                            // The Eppid came from priorDisk, so a matching sample exists; the
                            // first match is kept.
                            removedDiskData.Add(priorDisk.FirstOrDefault(s => s.Data.Eppid == removedDiskEppid));
                        }
                    }

                    installedDiskData = new List<DiskSample>();
                    if (installedDisks.Any())
                    {
                        foreach (var installedDiskEppid in installedDisks)
                        {
                            installedDiskData.Add(currentDisk.FirstOrDefault(s => s.Data.Eppid == installedDiskEppid));
                        }

                    }

                    // Either list may be empty, but never both.
                    output.Add((removedDiskData, installedDiskData));
                }
            }

            return output;
        }
    }
}
