/*
 * Collects charger data through two collection methods, one for static and one for dynamic charger
 * information. Each method checks that the machine is a laptop or convertible, rejects a specific
 * item id, and then asks a lazily built retriever for one snapshot. The first use of each
 * retriever builds it with the common platform services plugin found through the agent's plugin
 * manager. A null snapshot becomes an empty list. Otherwise the list holds one item keyed by the
 * snapshot's instance id and collection time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{6a5345f5-ca31-4d93-ad79-dd8df8d14e7a}", "Charger Collector Plugin", "Collect charger data")]
    [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
    public class ChargerCollector : BaseCollectorPlugin
    {
        #region Constant
        private const string Id = "{6a5345f5-ca31-4d93-ad79-dd8df8d14e7a}";
        private const string Name = "Charger Collector Plugin";
        private const string LogId = "ChrgColl";
        private const string Description = "Collect charger data";
        internal const string ErrorMessage = "Failure during the collection of Charger information.";
        #endregion

        #region Data Member
        private readonly System.Lazy<IChargerStaticInfoRetriever> _chargerStaticInfoRetriever;
        private readonly System.Lazy<IChargerDynamicInfoRetriever> _chargerDynamicInfoRetriever;
        #endregion

        #region Properties
        /// <summary>
        /// Read by CheckFormFactorApplicability on every collection; nothing in this class assigns
        /// it.
        /// </summary>
        [SystemGlobal(GlobalProperty.FormFactor)]
        private FormFactor FormFactor { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Only the lazy wrappers are set here, so the platform services lookup waits until a
        /// collection method first reads Value.
        /// </summary>
        public ChargerCollector(IAgent agent) : base(LogId)
        {
            // The factory runs on first Value; if GetCps throws there, the exception is not cached
            // and the next Value runs it again.
            _chargerStaticInfoRetriever = new(() => new ChargerStaticInfoRetriever(_log, GetCps()), LazyThreadSafetyMode.PublicationOnly);
            _chargerDynamicInfoRetriever = new(() => new ChargerDynamicInfoRetriever(_log, GetCps()), LazyThreadSafetyMode.PublicationOnly);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Takes the first ICommonPlatformServices plugin found and throws when there is none.
        /// Because this runs inside a Lazy factory, the exception comes out of Value in the collect
        /// methods, which do not catch it.
        /// </summary>
        private ICommonPlatformServices GetCps()
        {
            return _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>().FirstOrDefault()
                 ?? throw new UnavailablePluginDependencyException("The CPS cannot be resolved.");
        }

        /// <summary>
        /// Laptop and Convertible pass. Any other form factor is passed by name to
        /// ThrowDatatypeNotApplicableOn, and collection goes on only if that call returns.
        /// </summary>
        private void CheckFormFactorApplicability()
        {
            switch (FormFactor)
            {
                case FormFactor.Laptop:
                case FormFactor.Convertible:
                    break;
                default:
                    ThrowDatatypeNotApplicableOn(FormFactor.ToString());
                    break;
            }
        }
        #endregion

        #region Collect
        [CollectionMethod]
        private List<CollectionDatatypeItem<ChargerStaticInfo>> CollectChargerStaticInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // The form factor is checked before the item id, so on an unsupported machine a
            // specific item id still gets the not-applicable outcome rather than
            // UnsupportedItemIdException.
            CheckFormFactorApplicability();

            // Only whole-set requests are served; the single item returned carries its own id.
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException("itemId is not supported in this CollectChargerStaticInfo");
            }

            // The first call here builds the retriever. Its GetChargerStaticInfo logs and returns
            // null when any platform read fails.
            var chargerInfoEx = _chargerStaticInfoRetriever?.Value?.GetChargerStaticInfo();
            if (chargerInfoEx == null)
            {
                return new List<CollectionDatatypeItem<ChargerStaticInfo>>();
            }

            // The item id comes from the snapshot's InstanceId, which the shown retriever fixes at
            // Charger_0 on every call.
            return new List<CollectionDatatypeItem<ChargerStaticInfo>>
            {
                new(
                    chargerInfoEx.Info,
                    new ItemId(chargerInfoEx.InstanceId),
                    chargerInfoEx.CollectionTime
                )
            };
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<ChargerDynamicInfo>> CollectChargerDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            CheckFormFactorApplicability();

            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException("itemId is not supported in this CollectChargerDynamicInfo");
            }

            // Same flow as the static collection, but the dynamic retriever is built on its own
            // first use with its own platform services lookup.
            var chargerInfoEx = _chargerDynamicInfoRetriever?.Value?.GetChargerDynamicInfo();
            if (chargerInfoEx is null)
            {
                return new List<CollectionDatatypeItem<ChargerDynamicInfo>>();
            }

            return new List<CollectionDatatypeItem<ChargerDynamicInfo>>
            {
                new(
                    chargerInfoEx.Info,
                    new ItemId(chargerInfoEx.InstanceId),
                    chargerInfoEx.CollectionTime
                )
            };
        }
        #endregion
    }
}
