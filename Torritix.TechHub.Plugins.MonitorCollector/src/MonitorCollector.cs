/*
 * Plugin that publishes two datatypes: monitor information from an IMonitorInfoRetriever, and
 * built-in panel brightness and power state from BuiltInDisplayInfoRetriever. The constructor
 * builds both retrievers with the plugin log, which may first be wrapped in a SwitchableLog.
 * OnStart starts the monitor retriever and forwards its change events as MonitorInfo changes;
 * OnStop undoes this in reverse order. The two collection methods filter each retriever's results
 * by the requested ItemId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(PluginId, PluginName, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class MonitorCollector : BaseCollectorPlugin
    {
        private const string PluginId = "{f60b85e7-8d58-416e-a869-648f77bc6051}";
        private const string PluginName = "Display Collector Plugin";
        private const string LogId = "DispColl";
        private const string Description = "Collect display data";

        /// <summary>
        /// BuiltInDisplayInfoRetriever also uses this, logging it as the error entry ahead of a
        /// debug detail line.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of Monitor information.";

        private readonly IMonitorInfoRetriever _monitorInfoRetriever;
        private readonly IBuiltInDisplayInfoRetriever _builtInDisplayInfoRetriever;
        private readonly DatatypeId _monitorInfoDatatypeId = DatatypeMetadataVault.Collection.GetDatatypeId("MonitorInfo");

        public MonitorCollector(IAgent agent) : base(LogId)
        {
            // The log is swapped only when the agent's "args" value is a string array containing
            // UseSwitchLogger. The swap must happen before the retrievers below are built, because
            // they receive _log.
            string[] args = agent.DynamicValueGet("args") as string[];
            if (args != null && args.Contains("UseSwitchLogger"))
            {
                _log = new SwitchableLog(_log, new PrivilegedLog(_log), SwitchableLog.SwitchWhenNotSystemContext);
                _log.Debug($"SwitchableLog is used for {PluginName}");
            }

            _monitorInfoRetriever = new MonitorInfoRetriever(agent, _log, new CancellationToken());
            _builtInDisplayInfoRetriever = new BuiltInDisplayInfoRetriever(_log);
        }

        [SystemGlobal(GlobalProperty.FormFactor)]
        private FormFactor FormFactor { get; set; }

        /// <summary>
        /// Passed to GetBuiltInDisplayInfo; when it is UnknownPowerStatus, the retriever queries
        /// Win32 instead.
        /// </summary>
        [SystemGlobal(GlobalProperty.PowerState)]
        private PowerStatus PowerState { get; set; }

        /// <summary>
        /// A Desktop form factor is rejected through ThrowDatatypeNotApplicableOn, so built-in
        /// display data is collected only on other form factors.
        /// </summary>
        private void CheckFormFactorApplicability()
        {
            if (FormFactor == FormFactor.Desktop)
            {
                ThrowDatatypeNotApplicableOn(FormFactor.ToString());
            }
        }

        /// <summary>
        /// Only the event's collection time is used; the change is reported for ItemId.All rather
        /// than for the item carried in args.
        /// </summary>
        private void OnMonitorInfoChanged(object sender, IMonitorInfoRetriever.MonitorInfoRaisedEventArgs args)
        {
            using var _ = DebugEx.TraceEntryAndExit();
            OnDatatypeValueChanged(new DatatypeValueChangedArg(args.CollectionTimeUtc, _monitorInfoDatatypeId, ItemId.All));
        }

        public override void OnStart()
        {
            using var _ = DebugEx.TraceEntryAndExit();
            _monitorInfoRetriever.StartUp();
            _monitorInfoRetriever.MonitorInfoChangeRaised += OnMonitorInfoChanged;
        }

        public override void OnStop()
        {
            using var _ = DebugEx.TraceEntryAndExit();
            // Unsubscribing before CloseDown means events raised during shutdown are not
            // forwarded.
            _monitorInfoRetriever.MonitorInfoChangeRaised -= OnMonitorInfoChanged;
            _monitorInfoRetriever.CloseDown();
        }

        [CollectionMethod]
        [UserSession(UserSessionAttribute.UserIdentity.SessionAccount, true)]
        private List<CollectionDatatypeItem<MonitorInfo>> CollectMonitorInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            using var _ = DebugEx.TraceEntryAndExit();
            // A null retriever or null result yields an empty list. A specific ItemId with no
            // match also gives an empty list rather than an exception.
            var monitorInfos = _monitorInfoRetriever?.GetAllMonitors() ?? new List<IMonitorInfoRetriever.MonitorInfoRaisedEventArgs>();

            return monitorInfos
                   .Where(MonitorInfoItem => !itemId.IsSpecific || MonitorInfoItem.ItemId.Equals(itemId))
                   .Select(MonitorInfoItem => new CollectionDatatypeItem<MonitorInfo>(MonitorInfoItem.Info, MonitorInfoItem.ItemId, MonitorInfoItem.CollectionTimeUtc))
                   .ToList();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<BuiltInDisplayInfo>> CollectBuiltInDisplayInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            CheckFormFactorApplicability();

            var infoList = _builtInDisplayInfoRetriever.GetBuiltInDisplayInfo(PowerState);
            if (infoList == null)
            {
                return new();
            }

            // A specific id is matched against an ItemId built from each InstanceId. The retriever
            // yields one entry with InstanceId "Monitor", so only that id returns data and any
            // other specific id throws ArgumentOutOfRangeException.
            if (itemId.IsAll)
            {
                return infoList.Select(d => new CollectionDatatypeItem<BuiltInDisplayInfo>(d.Info, new ItemId(d.InstanceId), d.CollectionTime)).ToList();
            }

            var toReturn = infoList.Select(d => (d, instanceItemId: new ItemId(d.InstanceId))).
                                    Where(m => m.instanceItemId == itemId).Select(t => new CollectionDatatypeItem<BuiltInDisplayInfo>(t.d.Info, t.instanceItemId, t.d.CollectionTime)).ToList();
            if (toReturn.Count != 0)
            {
                return toReturn;
            }

            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }
    }
}
