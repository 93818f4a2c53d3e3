/*
 * Exposes logical-drive data to the collector framework through two collection methods, one for
 * static and one for dynamic drive information. Each method asks its retriever for every drive and
 * wraps each record with an ItemId built from its instance id and its collection time. It then
 * returns either all wrapped items or only those whose id matches the requested one.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    [DtpPlugin("{d6530224-de08-43fe-aa53-cf6aa4b0f96f}", "LogicalDrive Collector Plugin", "Collect the information of logical drive")]
    public class LogicalDriveCollector : BaseCollectorPlugin
    {
        private const string Id = "{d6530224-de08-43fe-aa53-cf6aa4b0f96f}";
        private const string Name = "LogicalDrive Collector Plugin";
        private const string LogId = "LogiDrv";
        private const string Description = "Collect the information of logical drive";

        private readonly ILogicalDriveStaticRetriever _staticRetriever;
        private readonly ILogicalDriveDynamicRetriever _dynamicRetriever;
        internal const string ErrorMessage = "Failure during the collection of Logical Drives.";

        public LogicalDriveCollector(IAgent agent)
            : base("LogiDrv")
        {
            // Both retrievers are built in the constructor body, after the base constructor has
            // run, and are given the plugin's log.
            this._staticRetriever = new LogicalDriveStaticRetriever(this._log);
            this._dynamicRetriever = new LogicalDriveDynamicRetriever(this._log);
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<LogicalDriveStaticInfo>> CollectLogicalDriveStaticInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var response = this._staticRetriever.GetAllDrives();
            // A null response yields an empty list even when a specific itemId was asked for, so
            // the not-found exception below is reached only when the retriever returned drives.
            if (response == null)
            {
                return new List<CollectionDatatypeItem<LogicalDriveStaticInfo>>();
            }

            if (itemId.IsAll)
            {
                return response.Select(p => new CollectionDatatypeItem<LogicalDriveStaticInfo>(p.Drive, new ItemId(p.InstanceId), p.CollectionTime)).ToList();
            }

            // Each record's instance id is turned into an ItemId once and compared with the
            // requested id using ==. If several records share an instance id, all of them are
            // returned; for example, drives A, B, C and a request for B give one item.
            var instanceResults = response
                .Select(p => new { p, instanceItemId = new ItemId(p.InstanceId) })
                .Where(m => m.instanceItemId == itemId)
                .Select(m => new CollectionDatatypeItem<LogicalDriveStaticInfo>(m.p.Drive, m.instanceItemId, m.p.CollectionTime))
                .ToList();

            if (!instanceResults.Any())
            {
                // A non-empty response with no match, such as a request for D against A, B, C,
                // ends in this exception rather than an empty list.
                throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
            }

            return instanceResults;
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<LogicalDriveDynamicInfo>> CollectLogicalDriveDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Follows the static path step for step, only with the dynamic retriever and record
            // type.
            var response = this._dynamicRetriever.GetAllDrives();
            if (response == null)
            {
                return new List<CollectionDatatypeItem<LogicalDriveDynamicInfo>>();
            }

            if (itemId.IsAll)
            {
                return response.Select(p => new CollectionDatatypeItem<LogicalDriveDynamicInfo>(p.Drive, new ItemId(p.InstanceId), p.CollectionTime)).ToList();
            }

            var instanceResults = response
                .Select(p => new { p, instanceItemId = new ItemId(p.InstanceId) })
                .Where(m => m.instanceItemId == itemId)
                .Select(m => new CollectionDatatypeItem<LogicalDriveDynamicInfo>(m.p.Drive, m.instanceItemId, m.p.CollectionTime))
                .ToList();

            if (!instanceResults.Any())
            {
                throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
            }

            return instanceResults;
        }
    }
}
