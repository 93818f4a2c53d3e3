/*
 * Collects AMD graphics adapter data through a retriever that is created on start and disposed on
 * stop. Two collection methods run in the active console user's session. Each asks the retriever
 * for a list of wrapped records and turns each record into a collection item keyed by its instance
 * id and collection time. They return either every record or only those matching the requested
 * item. The two Ex classes pair the info with that id and time.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Common.Utilities.UserSession;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{eb4a968e-0f31-4d2d-a1ac-fdf8f6f98a6e}", "AMD Graphic Performance Collector Plugin", "Collect the performance of AMD graphic adapter")]
    public class AmdGraphicPerfPlugin : BaseCollectorPlugin
    {
        private const string Id = "{eb4a968e-0f31-4d2d-a1ac-fdf8f6f98a6e}";
        private const string Name = "AMD Graphic Performance Collector Plugin";
        private const string LogId = "AMDGRAPH";
        private const string Description = "Collect the performance of AMD graphic adapter";
        private IAmdGraphicPerfRetriever _retriever;
        internal const string ErrorMessage = "Failure during the collection of Amd graphic performance data.";

        public AmdGraphicPerfPlugin(IAgent agent)
            : base(logId: LogId)
        {
            // The log is swapped for a wrapper around the existing log and a privileged log only
            // when the agent's "args" value is a string array containing this flag; any other
            // value keeps the base log.
            if (agent.DynamicValueGet("args") is string[] args && args.Contains("UseSwitchLogger"))
            {
                _log = new SwitchableLog(_log, new PrivilegedLog(_log), SwitchableLog.SwitchWhenNotSystemContext);
                _log.Debug("SwitchableLog is used for AMD Graphic Performance Collector Plugin");
            }
        }

        public override void OnStart()
        {
            // Until this runs, the retriever is null, so the collection methods find no data.
            _retriever = new AmdGraphicPerfRetriever(_log);
        }

        public override void OnStop()
        {
            // Returns early if the plugin was never started or is already stopped, so a second
            // stop call does nothing.
            if(_retriever == null)
            {
                return;
            }

            // The lock is taken on the retriever instance itself. Once the field is set to null,
            // later collection calls see null and yield no records.
            lock (_retriever)
            {
                _retriever.Dispose();
                _retriever = null;
            }
        }

        [CollectionMethod()]
        [UserSession(userIdentity: UserSessionAttribute.UserIdentity.ActiveConsole)]
        private List<CollectionDatatypeItem<AmdGraphicDynamicInfo>> CollectDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // The result is null before start, after stop, or when the retriever returns null.
            // That case gives an empty list instead of an error, even for a specific item id.
            var result = _retriever?.GetDynamicInfo();
            if(result == null)
            {
                return Enumerable.Empty<CollectionDatatypeItem<AmdGraphicDynamicInfo>>().ToList();
            }

            if (itemId.IsAll)
            {
                return result.Select(a => new CollectionDatatypeItem<AmdGraphicDynamicInfo>(a.DynamicInfo, new ItemId(a.InstanceId), a.CollectionTime)).ToList();
            }

            // Each record's InstanceId is wrapped in an ItemId and compared with the request. For
            // example, records for two adapters and an id matching one of them give a one-item
            // list; records sharing an instance id would all be kept.
            var collection = result.Select(a => new { a, instanceItemId= new ItemId(a.InstanceId) }).Where(a => a.instanceItemId == itemId).Select(a => new CollectionDatatypeItem<AmdGraphicDynamicInfo>(a.a.DynamicInfo, a.instanceItemId, a.a.CollectionTime)).ToList();
            if (!collection.Any())
            {
                // This throws only when the retriever returned data but nothing matched.
                throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
            }

            return collection;
        }

        [CollectionMethod()]
        [UserSession(userIdentity: UserSessionAttribute.UserIdentity.ActiveConsole)]
        private List<CollectionDatatypeItem<AmdGraphicStaticInfo>> CollectStaticInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Here a missing result becomes an empty sequence, so a specific item id then reaches
            // the throw below rather than returning empty.
            var result = _retriever?.GetStaticInfo() ?? Enumerable.Empty<AmdGraphicStaticInfoEx>();
            if (itemId.IsAll)
            {
                return result.Select(a => new CollectionDatatypeItem<AmdGraphicStaticInfo>(a.StaticInfo, new ItemId(a.InstanceId), a.CollectionTime)).ToList();
            }

            var collection = result.Select(a => new { a, instanceItemId = new ItemId(a.InstanceId) }).Where(a => a.instanceItemId == itemId).Select(a => new CollectionDatatypeItem<AmdGraphicStaticInfo>(a.a.StaticInfo, a.instanceItemId, a.a.CollectionTime)).ToList();
            if (!collection.Any())
            {
                throw new ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
            }

            return collection;
        }
    }

    /// <summary>
    /// Holds one adapter's dynamic data with the instance id and time the plugin turns into the
    /// item's key.
    /// </summary>
    public class AmdGraphicDynamicInfoEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public AmdGraphicDynamicInfo DynamicInfo { get; set; }
    }

    public class AmdGraphicStaticInfoEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public AmdGraphicStaticInfo StaticInfo { get; set; }
    }
}
