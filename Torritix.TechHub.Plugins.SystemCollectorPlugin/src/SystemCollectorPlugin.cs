using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using Status = Torritix.TechHub.Datatypes.ServiceStatus.Types.StatusType;

namespace Torritix.TechHub.Plugins
{
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    [DtpPlugin(Id, Name, Description)]
    public class SystemCollectorPlugin : BaseCollectorPlugin
    {
        
        private const string Id = "{396c7f51-56c3-4e0e-9915-1ed60a644b60}";
        private const string Name = "System Plugin";

        
        private const string LogId = "System";
        
        private const string Description = "Collect the information of the operating system";


        // Service status timestamp data
        private readonly ItemId ServiceStatusItemId = new ItemId("ServiceStatus");        
        /// <summary>
        /// Set on each OnStart and cleared after its first report, so a start is sent once even if
        /// collection runs many times.
        /// </summary>
        private DateTimeOffset? _startTimestamp = null;
        /// <summary>
        /// Only read and cleared in CollectServiceStatus; nothing shown assigns it, so the Stopped
        /// record appears only if some other path sets it.
        /// </summary>
        private DateTimeOffset? _lastStopTimestamp = null;
        // End service status data handling

        // BIOS RETRIEVER
        private readonly Lazy<IBiosInfoRetriever> _biosInfoRetriever;

        // CPS
        private readonly Lazy<ICommonPlatformServices> _cps;

        // INVENTORY RETRIEVERS
        private readonly IOperatingSystemInfoRetriever _operatingSystemInfoRetriever;
        private readonly INetworkShareRetriever _networkShareRetriever;
        private readonly IWindowsUpdateRetriever _windowsUpdateRetriever;
        private readonly IStartupSettingRetriever _startupSettingRetriever;
        private readonly ISystemRestorePointRetriever _systemRestorePointRetriever;
        private readonly IPagingFileRetriever _pagingFileRetriever;
        private readonly IStandbyHibernateInfoRetriever _standbyHibernateInfoRetriever;

        // SYSTEM INFORMATION RETRIEVER
        private readonly Lazy<ISystemInformationRetriever> _systemInfoRetriever;

        // SYSTEMBOARD RETRIEVER
        private readonly Lazy<ISystemboardRetriever> _systemboardRetriever;

        // CONSTANTS
        internal const string ErrorMessage = "Failure during the collection of Operating System information.";

        /// <inheritdoc />
        public SystemCollectorPlugin(IAgent agent) : base(LogId)
        {
            #region DataTypeRetrievers
            // These retrievers need only the logger, so they are created eagerly; the ones that
            // need the CPS are wrapped in Lazy below.
            _operatingSystemInfoRetriever = new OperatingSystemInfoRetriever(_log);
            _networkShareRetriever = new NetworkShareRetriever(_log);
            _windowsUpdateRetriever = new WindowsUpdateConfigRetriever(_log);
            _startupSettingRetriever = new StartupSettingRetriever(_log);

            _systemRestorePointRetriever = new SystemRestorePointRetriever(_log);
            _pagingFileRetriever = new PagingFileRetriever(_log);
            _standbyHibernateInfoRetriever = new StandbyHibernateInfoRetriever(_log);
            #endregion

            #region CommonPlatformServices
            // Resolved on first use, not at construction, because the CPS plug-in may not be
            // running yet when this plug-in is built. If no running plug-in provides it, the first
            // access throws UnavailablePluginDependencyException, which is not cached, so a later
            // access to _cps.Value tries again.
            _cps = new Lazy<ICommonPlatformServices>(() =>
                _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.AllRunning)?.FirstOrDefault()
                ?? throw new UnavailablePluginDependencyException("ICommonPlatformServices is not ready - the CPS cannot be resolved."), LazyThreadSafetyMode.PublicationOnly);

            #region SystemboardRetriever

            // Depends on _cps, so creating the systemboard retriever also forces the CPS lookup
            // and fails with the same exception when it is unavailable.
            _systemboardRetriever = new Lazy<ISystemboardRetriever>(() => new SystemboardRetriever(_log, _cps.Value), LazyThreadSafetyMode.PublicationOnly);

            #endregion

            #region SystemInformationRetriever

            // Deferred for the same reason as the systemboard retriever: it needs the resolved
            // CPS.
            _systemInfoRetriever = new Lazy<ISystemInformationRetriever>(() => new SystemInformationRetriever(_log,
                _cps.Value, new TimerResolutionRetriever()), LazyThreadSafetyMode.PublicationOnly);

            #endregion

            #region BIOS 
            // Deferred because it needs the resolved CPS; a missing CPS surfaces only when BIOS
            // data is first collected.
            _biosInfoRetriever = new Lazy<IBiosInfoRetriever>(() => new BiosInfoRetriever(_log, _cps.Value), LazyThreadSafetyMode.PublicationOnly);
            #endregion

            #endregion
        }

        #region Service status
        /// <summary>
        /// Record the service start timestamp.
        /// </summary>
        private void OnStart_ServiceStatus() => _startTimestamp = DateTimeOffset.UtcNow;
        /// <summary>
        /// Left empty: stopping records nothing, which is why _lastStopTimestamp stays unset here.
        /// </summary>
        private void OnStop_ServiceStatus() { }
        #endregion

        /// <inheritdoc/>
        public override void OnStart()
        {
            // Base start runs first; the start timestamp is taken only after it returns, so a
            // failing base start records no start.
            base.OnStart();

            // Service status handling
            OnStart_ServiceStatus();
        }

        /// <inheritdoc/>
        public override void OnStop()
        {
            base.OnStop();

            // Service status handling
            OnStop_ServiceStatus();
        }


        /// <summary>
        /// Generate <see cref="Status" /> records
        /// </summary>
        /// <returns>The status type and corresponding timestamp.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<ServiceStatus>> CollectServiceStatus(ItemId itemId, CancellationToken cancellationToken)
        {
            // A wildcard id passes; a specific id must be exactly ServiceStatusItemId, so any
            // other specific id is rejected before any timestamp is consumed.
            if (itemId.IsSpecific && (itemId != ServiceStatusItemId))
                throw new ArgumentOutOfRangeException($"ItemId {itemId} is not found");

            // Records are built oldest first: the last stop, then the start, then an Exiting
            // marker stamped now, so one collection returns one, two or three records.
            List<(Status StatusType, DateTimeOffset Timestamp)> data = new();
            // Stop and start timestamps are reported once each and cleared here, so a second
            // collection with no restart in between yields only the Exiting record.
            if (_lastStopTimestamp.HasValue)
            {
                data.Add((Status.Stopped, _lastStopTimestamp.Value));
                _lastStopTimestamp = null;
            }
            if (_startTimestamp.HasValue)
            {
                data.Add((Status.Started, _startTimestamp.Value));
                _startTimestamp = null;
            }
            // The Exiting record is always added, even when neither timestamp is set, so the
            // result is never empty.
            data.Add((Status.Exiting, DateTimeOffset.UtcNow));

            return data
                .Select(record =>
                {
                    // Every record shares ServiceStatusItemId and is stamped with the time of this
                    // call, not with the time of the status it carries.
                    return new CollectionDatatypeItem<ServiceStatus>(
                        new ServiceStatus() { Status = record.StatusType, Timestamp = Timestamp.FromDateTimeOffset(record.Timestamp) },
                        ServiceStatusItemId,
                        DateTimeOffset.UtcNow);
                })
                .ToList();
        }


        /// <summary>
        ///     Collects the operating system information.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the operating system information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<OperatingSystemInfo>> CollectOSInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // This datatype has a single instance, so only a wildcard request is accepted.
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectOSInfo)}");

            OperatingSystemInfoEx osInfoEx = _operatingSystemInfoRetriever.GetOperatingSystemInfo();

            // A null result from the retriever is reported as no items rather than as an error.
            if (osInfoEx == null)
            {
                return [];
            }

            // The item id comes from the retriever's InstanceId, not from the requested itemId.
            ItemId id = new(osInfoEx.InstanceId);

            CollectionDatatypeItem<OperatingSystemInfo> item = new(osInfoEx.Info, 
                id,
                osInfoEx.CollectionTime);

            return [item];
        }      

        /// <summary>
        ///    Collects the network share information of the system.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the network share information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<NetworkShareInfo>> CollectNetworkShareInfo(ItemId itemId ,CancellationToken cancellationToken)
        {
            IEnumerable<NetworkShareInfoEx> networkShareInfoExList = _networkShareRetriever.GetAllNetworkShareInfo();

            // A null result means nothing could be collected and gives an empty list, while a
            // specific id that matches nothing throws below.
            if (networkShareInfoExList == null)
            {
                return [];
            }

            // For a wildcard request, every share is returned, including an empty list when the
            // retriever found none.
            if (itemId.IsAll)
            {
                return networkShareInfoExList.Select(networkShare =>
                    new CollectionDatatypeItem<NetworkShareInfo>(
                        networkShare.Data,
                        networkShare.ItemId,
                        networkShare.CollectionTime
                        )).ToList();
            }

            // Equality on ItemId selects the match; duplicates with the same id are all returned.
            List<CollectionDatatypeItem<NetworkShareInfo>> specificList = networkShareInfoExList
                .Where(networkShare => itemId == networkShare.ItemId)
                .Select(networkShare =>
                    new CollectionDatatypeItem<NetworkShareInfo>(
                        networkShare.Data,
                        networkShare.ItemId,
                        networkShare.CollectionTime
                    )).ToList();

            // A specific id with no match throws ArgumentOutOfRangeException instead of returning
            // an empty list.
            if (!specificList.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId),
                    $"This itemId {itemId} does not exist");
            }

            return specificList;
        }

        /// <summary>
        /// Collects startup setting information
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the startup setting information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<StartupSettingInfo>> CollectStartupSettingInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            IEnumerable<StartupSettingInfoEx> startupSettingInfoExList = _startupSettingRetriever.GetAllStartupSettingInfo();

            // Same rules as network shares: null gives an empty list, wildcard returns all, an
            // unmatched specific id throws.
            if (startupSettingInfoExList == null)
            {
                return [];
            }

            if (itemId.IsAll)
            {
                return startupSettingInfoExList.Select(startupSetting => new CollectionDatatypeItem<StartupSettingInfo>(
                    startupSetting.Data,
                    startupSetting.ItemId,
                    startupSetting.CollectionTime
                    )).ToList();
            }

            List<CollectionDatatypeItem<StartupSettingInfo>> specificList = startupSettingInfoExList
                .Where(startupSetting => itemId == startupSetting.ItemId)
                .Select(startupSetting => new CollectionDatatypeItem<StartupSettingInfo>(
                    startupSetting.Data,
                    startupSetting.ItemId,
                    startupSetting.CollectionTime
                    )).ToList();

            if (!specificList.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId),
                    $"This itemId {itemId} does not exist");
            }

            return specificList;
        }

        /// <summary>
        ///    Collects windows update information of the system.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the windows update information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<WindowsUpdateConfigInfo>> CollectWindowsUpdateInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Single-instance datatype; any specific id is rejected.
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectWindowsUpdateInfo)}");

            WindowsUpdateInfoEx windowsUpdateInfoEx = _windowsUpdateRetriever.GetAllWindowsUpdateInfo();

            if (windowsUpdateInfoEx == null)
                return [];

            // Unlike the other single-instance collectors, the item id is taken as given by the
            // retriever instead of being built from an instance id.
            return [new CollectionDatatypeItem<WindowsUpdateConfigInfo>(
                windowsUpdateInfoEx.Data,
                itemId: windowsUpdateInfoEx.ItemId,
                timestamp: windowsUpdateInfoEx.CollectionTime
                )];
        }

        /// <summary>
        ///    Collect information of the system restore point
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the system restore ppint information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<SystemRestorePointInfo>> CollectSystemRestorePointInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            IEnumerable<SystemRestorePointInfoEx> systemRestorePointInfoExList = _systemRestorePointRetriever.GetAllSystemRestorePointInfo();
            // Same rules as network shares: null gives an empty list, wildcard returns all, an
            // unmatched specific id throws.
            if (systemRestorePointInfoExList == null)
            {
                return [];
            }

            if (itemId.IsAll)
            {
                return systemRestorePointInfoExList.Select(restorePoint => new CollectionDatatypeItem<SystemRestorePointInfo>(
                         restorePoint.Data,
                        restorePoint.ItemId,
                        restorePoint.CollectionTime
                )).ToList();
            }

            List<CollectionDatatypeItem<SystemRestorePointInfo>> specificList = systemRestorePointInfoExList
                .Where(restorePoint => itemId == restorePoint.ItemId)
                .Select(restorePoint => new CollectionDatatypeItem<SystemRestorePointInfo>(
                    restorePoint.Data,
                    restorePoint.ItemId,
                    restorePoint.CollectionTime
                )).ToList();

            if (!specificList.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId),
                    $"This itemId {itemId} does not exist");
            }

            return specificList;
        }

        /// <summary>
        ///    Collect information of the paging file
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the paging file information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<PagingFileInfo>> CollectPagingFileInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            List<PagingFileInfoEx> pageFileInfoExList = _pagingFileRetriever.GetPagingFileInformation();
            // Same rules as network shares: null gives an empty list, wildcard returns all, an
            // unmatched specific id throws.
            if (pageFileInfoExList == null)
            {
                return [];
            }

            if (itemId.IsAll)
            {
                return pageFileInfoExList.Select(pageFile => new CollectionDatatypeItem<PagingFileInfo>(
                        pageFile.Data,
                        pageFile.ItemId,
                        pageFile.CollectionTime
                )).ToList();
            }

            List<CollectionDatatypeItem<PagingFileInfo>> specificList = pageFileInfoExList
                .Where(pageFile => pageFile.ItemId == itemId)
                .Select(pageFile => new CollectionDatatypeItem<PagingFileInfo>(
                    pageFile.Data,
                    pageFile.ItemId,
                    pageFile.CollectionTime
                )).ToList();

            if (!specificList.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId),
                    $"This itemId {itemId} does not exist");
            }

            return specificList;
        }

        /// <summary>
        /// Collects the information of system.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the system information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<SystemInformation>> CollectSystemInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Rejected before touching _systemInfoRetriever, so a bad id never triggers the CPS
            // lookup.
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectSystemInfo)}");

            // First access builds the retriever and resolves the CPS, which may throw
            // UnavailablePluginDependencyException.
            SystemInformationEx systemInfoEx = _systemInfoRetriever.Value.GetSystemInformation();

            if (systemInfoEx == null)
            {
                return [];
            }

            ItemId id = new(systemInfoEx.InstanceId);

            CollectionDatatypeItem<SystemInformation> item = new(systemInfoEx.Info,
                id,
                systemInfoEx.CollectionTime);

            return [item];
        }

        /// <summary>
        /// Collects the systemboard information.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the systemboard information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<SystemboardInfo>> CollectSystemboardInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // The retriever, and with it the CPS, is resolved before the id check, so a specific
            // id can still trigger the CPS lookup or its exception.
            SystemboardDataEx systemboardDataEx = _systemboardRetriever.Value.GetAllSystemboardData();
            // A null result returns an empty list even for a specific id, which is checked only
            // after this.
            if (systemboardDataEx == null)
            {
                return [];
            }
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectSystemboardInfo)}");

            ItemId id = new(systemboardDataEx.InstanceId);

            CollectionDatatypeItem<SystemboardInfo> item = new(systemboardDataEx.Data, id, systemboardDataEx.CollectionTime);

            return [item];
        }

        /// <summary>
        /// Collects the information of standby or hibernate of the system.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the standby hibernate information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<StandbyHibernateInfo>> CollectStandbyHibernateInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Single-instance datatype; any specific id is rejected.
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectStandbyHibernateInfo)}");

            StandbyHibernateInfoEx standbyHibernateInfo = _standbyHibernateInfoRetriever.GetStandbyHibernateInfo();

            if (standbyHibernateInfo == null)
            {
                return [];
            }

            ItemId id = new(standbyHibernateInfo.InstanceId);

            CollectionDatatypeItem<StandbyHibernateInfo> item = new(standbyHibernateInfo.Info,
                id,
                standbyHibernateInfo.CollectionTime);

            return [item];
        }

        /// <summary>
        /// Collects the information of BIOS.
        /// </summary>
        /// <param name="itemId">The identifier of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns a datatype containing the BIOS information.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BiosInfo>> CollectBiosInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // Rejected before the lazy BIOS retriever is touched, so the CPS is not resolved for a
            // bad id.
            if (itemId.IsSpecific) throw new UnsupportedItemIdException($"itemId is not supported in this {nameof(CollectBiosInfo)}");
            // The field is assigned in the constructor; first access to Value resolves the CPS and
            // may throw when it is unavailable.
            BiosInfoEx boardInfoEx = _biosInfoRetriever?.Value.GetBiosInfo();

            if (boardInfoEx == null)
                return [];

            // As with update configuration, the retriever supplies the item id directly.
            return [new CollectionDatatypeItem<BiosInfo>(
                boardInfoEx.Info,
                itemId: boardInfoEx.ItemId,
                timestamp: boardInfoEx.CollectionTime
                )];
        }
    }

    /// <summary>
    ///    Represents standby or hibernate information with the specifix instance id and timestamp.
    /// </summary>
    public class StandbyHibernateInfoEx
    {
        /// <summary>
        ///     Identifier of the standby or hibernate information
        /// </summary>
        public string InstanceId { get; set; }

        /// <summary>
        ///    Time at which the standby or hibernate information was collected
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        ///     Standby or hibernate information of the system.
        /// </summary>
        public StandbyHibernateInfo Info { get; set; }
    }
}
