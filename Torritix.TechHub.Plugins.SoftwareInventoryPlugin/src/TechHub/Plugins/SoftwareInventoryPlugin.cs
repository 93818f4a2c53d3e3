/*
 * Exposes five collection methods that each turn a retriever's full list of driver, web browser,
 * Windows service, installed application or update records into CollectionDatatypeItem results.
 * The constructor may replace _log with a SwitchableLog. It then passes that log to the five
 * retrievers it creates, so the replacement has to come first. Every collection method follows the
 * same path. It fetches everything and returns an empty list when the retriever gives null. It
 * returns all records when the ItemId is the all-items id. Otherwise it keeps only records whose
 * ItemId matches and throws ArgumentOutOfRangeException when none do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCollector;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    public class SoftwareInventoryPlugin : BaseCollectorPlugin
    {
        /// <summary>
        /// Id, Name and Description are the values handed to the DtpPlugin attribute, while LogId
        /// goes to the base constructor.
        /// </summary>
        private const string Id = "{95d32cf9-777a-44e6-88d2-2f98d05201bb}";
        private const string Name = "Software Inventory Plugin";
        private const string LogId = "SwInven";
        private const string Description = "Collect the information for the Software Inventory";

        private readonly IWebBrowserRetriever _webBrowserRetriever;
        private readonly IWindowsServiceRetriever _windowsServiceRetriever;
        private readonly IDriverInfoRetriever _driverInfoRetriever;
        private readonly IInstalledApplicationInfoRetriever _installedAppInfoRetriever;
        private readonly IUpdateInfoRetriever _updateInfoRetriever;

        /// <summary>
        /// Shared error text that UpdateInfoRetriever also logs, so changing it changes that
        /// retriever's log output as well.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of Software Inventory information.";

        public SoftwareInventoryPlugin(Client.Framework.Interfaces.IAgent agent) : base(LogId)
        {
            // The agent's "args" value is used only if it is a string array, so any other type or
            // a missing value fails the pattern and leaves the inherited _log in place. The match
            // on UseSwitchLogger is an exact, case-sensitive element comparison.
            if (agent.DynamicValueGet("args") is string[] args && args.Contains("UseSwitchLogger"))
            {
                // The current _log is passed twice before it is replaced, once directly and once
                // wrapped in PrivilegedLog. Both wrapped logs therefore hold the original log
                // rather than the SwitchableLog itself.
                _log = new SwitchableLog(
                    _log,
                    new PrivilegedLog(_log),
                    SwitchableLog.SwitchWhenNotSystemContext);

                _log.Debug("SwitchableLog is used for Software Inventory Plugin");
            }

            // The retrievers are built after the optional log swap, so each receives whichever log
            // the check above left in _log. Moving these lines above it would give them the
            // unwrapped log.
            _driverInfoRetriever = new DriverInfoRetriever(_log);
            _webBrowserRetriever = new WebBrowserRetriever(_log);
            _windowsServiceRetriever = new WindowsServiceRetriever(_log);
            _installedAppInfoRetriever = new InstalledApplicationInfoRetriever(_log);
            _updateInfoRetriever = new UpdateInfoRetriever(_log);
        }

        #region CollectionMethods

        /// <summary>
        /// The whole driver list is fetched on each call, even when only one item is requested.
        /// Example: with three drivers and a specific ItemId matching one of them, the filter
        /// yields a single-element list. If two records share that ItemId, both are returned.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<DriverInfo>> CollectDriverInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var driverInfoList = _driverInfoRetriever.GetAllDriverInfo();
            // A null list counts as nothing collected and yields an empty result rather than an
            // error, unlike an unknown ItemId.
            if (driverInfoList is null)
            {
                return new List<CollectionDatatypeItem<DriverInfo>>();
            }

            // IsAll skips the filter, so every record is returned and no not-found check runs. An
            // empty retriever list also yields an empty result on this path.
            if (itemId.IsAll)
            {
                return driverInfoList.Select(driverInfo => new CollectionDatatypeItem<DriverInfo>(driverInfo.Info, driverInfo.ItemId, driverInfo.CollectionTime))
                                     .ToList();
            }

            var driverInfoItems = driverInfoList.Where(driverInfo => driverInfo.ItemId == itemId)
                                                .Select(driverInfo => new CollectionDatatypeItem<DriverInfo>(driverInfo.Info, driverInfo.ItemId, driverInfo.CollectionTime))
                                                .ToList();

            // Only the specific-id path throws when nothing matches, which lets callers tell an
            // unknown id from an empty inventory.
            if (!driverInfoItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return driverInfoItems;
        }

        /// <summary>
        /// Same flow as CollectDriverInfo, reading the payload from the Data property. This method
        /// and CollectInstalledAppInfo are the two marked with the UserSession attribute for
        /// AllUsers.
        /// </summary>
        [CollectionMethod]
        [UserSession(UserSessionAttribute.UserIdentity.AllUsers, true)]
        private List<CollectionDatatypeItem<WebBrowserInfo>> CollectWebBrowserInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var infoList = _webBrowserRetriever.GetAllWebBrowserInfo();
            if (infoList is null)
            {
                return new List<CollectionDatatypeItem<WebBrowserInfo>>();
            }

            if (itemId.IsAll)
            {
                return infoList.Select(browser => new CollectionDatatypeItem<WebBrowserInfo>(browser.Data, browser.ItemId, browser.CollectionTime))
                                           .ToList();
            }

            var infoItems = infoList.Where(browser => itemId == browser.ItemId)
                                    .Select(browser => new CollectionDatatypeItem<WebBrowserInfo>(browser.Data, browser.ItemId, browser.CollectionTime))
                                    .ToList();

            if (!infoItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return infoItems;
        }

        /// <summary>
        /// Same flow as the other collection methods, applied to Windows service records with the
        /// payload in Data.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<WindowsServiceInfo>> CollectWindowsServiceInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var infoList = _windowsServiceRetriever.GetAllWindowsServiceInfo();
            if (infoList is null)
            {
                return new List<CollectionDatatypeItem<WindowsServiceInfo>>();
            }

            if (itemId.IsAll)
            {
                return infoList.Select(service => new CollectionDatatypeItem<WindowsServiceInfo>(service.Data, service.ItemId, service.CollectionTime))
                                .ToList();
            }

            var infoItems = infoList.Where(service => itemId == service.ItemId)
                                    .Select(service => new CollectionDatatypeItem<WindowsServiceInfo>(service.Data, service.ItemId, service.CollectionTime))
                                    .ToList();

            if (!infoItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return infoItems;
        }

        /// <summary>
        /// Same flow, reading the payload from Info. Like CollectWebBrowserInfo, it is marked with
        /// UserSession for AllUsers.
        /// </summary>
        [CollectionMethod]
        [UserSession(UserSessionAttribute.UserIdentity.AllUsers, true)]
        private List<CollectionDatatypeItem<InstalledApplicationInfo>> CollectInstalledAppInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var infoList = _installedAppInfoRetriever.GetAllInstalledApplicationInfo();
            if (infoList is null)
            {
                return new List<CollectionDatatypeItem<InstalledApplicationInfo>>();
            }
            if (itemId.IsAll)
            {
                return infoList.Select(installedApp => new CollectionDatatypeItem<InstalledApplicationInfo>(installedApp.Info, installedApp.ItemId, installedApp.CollectionTime))
                               .ToList();
            }

            var infoItems = infoList.Where(installedApp => installedApp.ItemId == itemId)
                                    .Select(installedApp => new CollectionDatatypeItem<InstalledApplicationInfo>(installedApp.Info, installedApp.ItemId, installedApp.CollectionTime))
                                    .ToList();

            if (!infoItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return infoItems;
        }

        /// <summary>
        /// With the UpdateInfoRetriever created in the constructor, an empty or failed WMI query
        /// surfaces here as the NotSupportedException that retriever throws, since nothing in this
        /// method catches it.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<UpdateInfo>> CollectUpdateInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            var updateInfoList = _updateInfoRetriever.GetAllUpdateInfo();
            if (updateInfoList is null)
            {
                return new List<CollectionDatatypeItem<UpdateInfo>>();
            }
            if (itemId.IsAll)
            {
                return updateInfoList.Select(updateInfo => new CollectionDatatypeItem<UpdateInfo>(updateInfo.Info, updateInfo.ItemId, updateInfo.CollectionTime))
                                    .ToList();
            }

            var updateInfoItems = updateInfoList.Where(updateInfo => updateInfo.ItemId == itemId)
                                                .Select(updateInfo => new CollectionDatatypeItem<UpdateInfo>(updateInfo.Info, updateInfo.ItemId, updateInfo.CollectionTime))
                                                .ToList();

            if (!updateInfoItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return updateInfoItems;
        }

        #endregion CollectionMethods
    }
}
