/*
 * Serves collection requests for security-product data by turning an item id into one or more
 * retriever queries and wrapping each returned record as a collection item. A request for all
 * items uses the combined query, and a null result becomes an InvalidOperationException. Any other
 * id must name a SecurityProductType, and that type's single query result is converted the same
 * way. An id that does not parse, or a type that yields a null result or no records, raises
 * ArgumentOutOfRangeException, so callers never receive an empty list.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{a0a40aaa-d616-4abe-9d27-609c3a1627f6}", Name, Description)]
    public class SecurityProductPlugin : BaseCollectorPlugin
    {
        // unique id for this plugin
        private const string Id = "{a0a40aaa-d616-4abe-9d27-609c3a1627f6}";
        // friendly name for the plugin
        private const string Name = "SecurityProduct Collector Plugin";
        // Logid for this plugin
        private const string LogId = "SecurityProduct";

        // plugin's description
        private const string Description = "Collect the information of Security products";

        private readonly ISecurityProductRetriever _securityProductRetriever;

        internal const string ErrorMessage = "Failure during the collection of SecurityProduct information.";

        public SecurityProductPlugin(IAgent agent)
            : base(LogId)
        {
            // Passes the inherited _log to the retriever so that its query failures are written to
            // this plugin's log.
            _securityProductRetriever = new SecurityProductRetriever(_log);
        }

        /// <summary>
        /// Collect the data to the cache repository
        /// </summary>
        /// <param name="itemId">if itemId is all, collect all</param>
        [CollectionMethod()]
        private List<CollectionDatatypeItem<SecurityProductInfo>> CollectSecurityProductsInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            IEnumerable<SecurityProductInfoEx>? result = null;
            if (itemId.IsAll)
            {
                // Any failed query makes the whole collection null, which is reported as an error
                // rather than an empty list.
                result = _securityProductRetriever.GetAllSecurityProductsInfo();

                if (result == null)
                {
                    throw new InvalidOperationException(ErrorMessage);
                }

                // Each record keeps its own item id and collection time, and only its Data becomes
                // the collection item's payload.
                return result
                    .Select(securityProduct => new CollectionDatatypeItem<SecurityProductInfo>(securityProduct.Data, securityProduct.ItemId, securityProduct.CollectionTime))
                    .ToList();
            }

            // GetSecurityProductInfo require item Id. 
            if (!Enum.TryParse<SecurityProductType>(itemId.ToString(), true, out var securityProductType))
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");

            // This is the specific items
            switch (securityProductType)
            {
                // Parsing ignores case, so an id such as "antivirus" selects this branch;
                // Enum.TryParse also accepts numeric text, and a number matching no case leaves
                // result null.
                case SecurityProductType.AntiVirus:
                    result = _securityProductRetriever.GetAntiVirusInfo();
                    break;

                case SecurityProductType.Firewall:
                    result = _securityProductRetriever.GetFirewallInfo();
                    break;

                case SecurityProductType.Spyware:
                    result = _securityProductRetriever.GetSpywareInfo();
                    break;
            }

            // A null result from a failed query becomes an empty sequence here, so it ends in the
            // same exception below as a type with no installed products.
            var list = (result ?? Enumerable.Empty<SecurityProductInfoEx>())
                .Select(securityProduct => new CollectionDatatypeItem<SecurityProductInfo>(securityProduct.Data, securityProduct.ItemId, securityProduct.CollectionTime))
                .ToList();

            if (!list.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return list;
        }
    }
}
