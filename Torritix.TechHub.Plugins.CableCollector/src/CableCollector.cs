/*
 * Collects two datatypes, cable information and installed-item status, by reading them from a
 * retriever that OnStart builds lazily on top of the common platform services plugin. OnStart also
 * subscribes to suspend/resume notifications, and each resume reports the cable datatype as
 * changed for all items. Both collection methods follow the same path: an empty list when the
 * retriever returns null, every mapped item for ItemId.All, or only the entries whose derived
 * ItemId matches, with an exception when none match. OnStart must run before either collection
 * method, since both read the retriever it assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Exceptions;
using InstalledItemStatus = Torritix.TechHub.Datatypes.InstalledItemStatus;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{62fd352b-2a9b-4d0d-b9f7-9080041f2d8f}", "Cable Collector Plugin", "Collect cable data")]
    [Torritix.Client.Framework.Common.Annotations.PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    public class CableCollector : BaseCollectorPlugin
    {
        private const string Id = "{62fd352b-2a9b-4d0d-b9f7-9080041f2d8f}";
        private const string Name = "Cable Collector Plugin";
        private const string LogId = "CableCo";
        private const string Description = "Collect cable data";
        /// <summary>
        /// Assigned only in OnStart and null until then; reading Value is what resolves the
        /// platform services dependency.
        /// </summary>
        private Lazy<ICableInfoRetriever> _retriever;
        /// <summary>
        /// Computed once from a fresh CableInfo instance so the resume handler can name the cable
        /// datatype without building one per event.
        /// </summary>
        private readonly Sdk.Common.Identifiers.DatatypeId _cableInfoDatatypeId = new CableInfo().Metadata.DatatypeId;
        internal const string ErrorMessage = "Failure during the collection of Cable information.";
        /// <summary>
        /// Stays null when the notification plugin is missing or registration throws.
        /// </summary>
        private IEventListener? _suspendResumeListener;

        /// <summary>
        /// Constructor of CableCollector.
        /// </summary>
        public CableCollector(IAgent agent)
            : base(LogId)
        {
        }

        public override void OnStart()
        {
            // Lazy defers resolving ICommonPlatformServices until the first collection, so start
            // does not fail when that plugin loads later. If the factory throws, the exception is
            // not cached and the next access tries again.
            _retriever = new Lazy<ICableInfoRetriever>(() =>
            {
                // When several plugins implement the interface, the first one found is used.
                var commonPlatformServices = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>().FirstOrDefault();
                if (commonPlatformServices is null)
                {
                    throw new UnavailablePluginDependencyException("ICommonPlatformServices is not ready - the CPS cannot be resolved.");
                }

                return new CableInfoRetriever(_log, commonPlatformServices);
            }, LazyThreadSafetyMode.PublicationOnly);

            // A failure here is logged and swallowed, so the plugin still starts and collection
            // still works, but resume events are not reported.
            try
            {
                var provider = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                if (provider is null)
                {
                    throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                }

                _suspendResumeListener = provider.GetEventListener<SuspendResumeNotificationEvent>(OnSuspendResumeChanged);
                // The null-conditional calls skip both the delay and RunAsync when no listener is
                // returned.
                _suspendResumeListener?.SetDelayInterval(TimeSpan.FromSeconds(20));
                _suspendResumeListener?.RunAsync();
            }
            catch (Exception e)
            {
                _log.Error("CableCollector: failed to register SuspendResumeNotificationEvent").Debug(e);
            }
        }

        /// <summary>
        /// Suspend events and every other type are ignored. A resume reports the cable datatype as
        /// changed for ItemId.All, stamped with the event's occurrence time.
        /// </summary>
        private void OnSuspendResumeChanged(SuspendResumeNotificationEvent e)
        {
            if (e.Type != SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                return;
            }

            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime, _cableInfoDatatypeId, Sdk.Common.Identifiers.ItemId.All));
        }

        #region Cable Collection

        [CollectionMethod]
        private List<CollectionDatatypeItem<CableInfo>> CollectCableInfo(Sdk.Common.Identifiers.ItemId itemId, CancellationToken cancellationToken)
        {
            // The first Value access can throw UnavailablePluginDependencyException; since the
            // failure is not cached, a later collection retries the lookup.
            var cableInfo = _retriever.Value.GetAllCableInfo();
            if (cableInfo == null)
            {
                return new List<CollectionDatatypeItem<CableInfo>>();
            }

            // Each entry keeps its own CollectionTime rather than a timestamp taken for the whole
            // call.
            if (itemId.IsAll)
            {
                return cableInfo.Select(p => new CollectionDatatypeItem<CableInfo>(p.Info, new Sdk.Common.Identifiers.ItemId(p.InstanceId), p.CollectionTime)).ToList();
            }

            // Each entry is paired with its ItemId so the id is built once and reused for both the
            // filter and the result. Every entry sharing that id is returned.
            var collectionResult = cableInfo
                .Select(p => new { p, instanceItemId = new Sdk.Common.Identifiers.ItemId(p.InstanceId)})
                .Where(e => e.instanceItemId == itemId)
                .Select(e => new CollectionDatatypeItem<CableInfo>(e.p.Info, e.instanceItemId, e.p.CollectionTime))
                .ToList();

            // An id that matches nothing is an error here, whereas a null retriever result yields
            // an empty list.
            if (!collectionResult.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return collectionResult;
        }

        #endregion

        #region InstalledItem Status

        /// <summary>
        /// Whatever value this property holds when collection runs is what the applicability check
        /// tests.
        /// </summary>
        [SystemGlobal(GlobalProperty.FormFactor)]
        private FormFactor FormFactor { get; set; }

        private void CheckFormFactorApplicability()
        {
            // Only all-in-one and laptop form factors pass. Every other value, including
            // one not set, makes the datatype not applicable before the retriever is touched.
            if (FormFactor is not (FormFactor.AllInOne or FormFactor.Laptop))
            {
                ThrowDatatypeNotApplicableOn(FormFactor.ToString());
                return;
            }
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<InstalledItemStatus>> CollectInstalledItemStatus(Sdk.Common.Identifiers.ItemId itemId, CancellationToken cancellationToken)
        {
            CheckFormFactorApplicability();
            var result = _retriever.Value.GetInstalledItemStatus();
            if (result == null)
            {
                return new List<CollectionDatatypeItem<InstalledItemStatus>>();
            }

            // One timestamp is taken per call and shared by all items, unlike cable info, which
            // uses each entry's own time.
            var collectionTime = DateTimeOffset.UtcNow;
            if (itemId.IsAll)
            {
                // Ids come from the item name through ItemId below, so two names that map to the
                // same id both answer to it.
                return result.Select(item => new CollectionDatatypeItem<InstalledItemStatus>(item, ItemId(item.Name), collectionTime)).ToList();
            }

            var collectionResult = result
                .Select(item => new { item, instanceItemId = ItemId(item.Name) })
                .Where(e => e.instanceItemId == itemId)
                .Select(e => new CollectionDatatypeItem<InstalledItemStatus>(e.item, e.instanceItemId, collectionTime))
                .ToList();
            if (!collectionResult.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return collectionResult;
        }

        /// <summary>
        /// Spaces become underscores, then leading and trailing underscores are trimmed. For
        /// example, " Dock " becomes "_Dock_" and then "InstalledItem_Dock", and "Wi Fi" becomes
        /// "InstalledItem_Wi_Fi". Names differing only by space versus underscore give the same id.
        /// </summary>
        internal static Sdk.Common.Identifiers.ItemId ItemId(string itemId)
        {
            return new Sdk.Common.Identifiers.ItemId("InstalledItem_" + itemId.Replace(' ', '_').Trim('_'));
        }

        #endregion
    }
}
