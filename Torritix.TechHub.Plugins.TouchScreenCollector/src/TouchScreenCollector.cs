/*
 * Exposes touchscreen records to the collection framework through one collection method. Each call
 * enumerates devices again through the retriever and wraps each entry in a collection item with
 * its identifier and timestamp. It then returns either all entries or only those whose identifier
 * matches the requested one.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Linq;

namespace Torritix.GalveVex.Plugins
{
    [DtpPlugin("{f38c6d44-38c5-4f1c-8312-750ad6b02c04}", Name, Description)]
    public class TouchScreenCollector : BaseCollectorPlugin
    {
        private const string Id = "{f38c6d44-38c5-4f1c-8312-750ad6b02c04}";
        private const string Name = "TouchScreen Collector Plugin";
        private const string LogId = "TchScrCo";
        private const string Description = "Collect touchscreen data";
        private readonly ITouchScreenRetriever _retriever;


        internal const string ErrorMessage = "Failure during the collection of TouchScreen Data.";
                
        public TouchScreenCollector(IAgent agent) : base(LogId)
        {           
            // Built here from the inherited log rather than injected, so each collector instance
            // owns its own retriever.
            _retriever = new TouchScreenRetriever(_log);
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<TouchScreenInfo>> CollectTouchScreenData(ItemId itemId, CancellationToken cancellationToken)
        {
            var allTouchScreens = _retriever.GetAllTouchScreenData();
            // A null result means no touchscreen was found, so even a specific identifier gets an
            // empty list rather than the exception below.
            if (allTouchScreens == null)
            {
                return [];
            }

            if (itemId.IsAll)
            {
                return allTouchScreens.Select(touchScreen => new CollectionDatatypeItem<TouchScreenInfo>(
                    touchScreen.Data,
                    touchScreen.ItemId,
                    timestamp: touchScreen.CollectionTime
                    )
                ).ToList();
            }

            // Keeps only entries whose identifier equals the requested one, wrapped the same way
            // as in the all-items branch.
            List<CollectionDatatypeItem<TouchScreenInfo>> result = [.. allTouchScreens.Where(touchScreen => touchScreen.ItemId == itemId)
                .Select(touchScreen => new CollectionDatatypeItem<TouchScreenInfo>(
                touchScreen.Data,
                touchScreen.ItemId,
                timestamp: touchScreen.CollectionTime
                )
            )];

            // Devices exist but none matches, so the caller learns the identifier is unknown
            // instead of getting an empty list.
            if (!result.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return result;
        }
    }
}
