/*
 * Exposes keyboard device records through a collector plugin. The collection method asks the
 * retriever for every keyboard it can enumerate, then turns each record into a collection item
 * that carries its data, item id and collection time. A request for all items returns the whole
 * list. A request for one item id keeps only matching records and throws when none match. The
 * retriever is built once in the constructor and shared by every collection call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{2a4ffa66-1313-4fbc-b856-ed75c641e05d}", "Keyboard Collector Plugin", "Collect keyboard data")]
    public class KeyboardCollector : BaseCollectorPlugin
    {
        private const string Id          = "{2a4ffa66-1313-4fbc-b856-ed75c641e05d}";
        private const string Name        = "Keyboard Collector Plugin";
        private const string LogId       = "KeyColl";
        private const string Description = "Collect keyboard data";

        private readonly IKeyboardRetriever _retriever;

        internal const string ErrorMessage = "Failure during the collection of Keyboard information.";

        public KeyboardCollector(IAgent agent) : base(LogId)
        {
            _retriever = new KeyboardRetriever(_log);
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<Datatypes.KeyboardData>>? CollectKeyboardData(ItemId itemId, CancellationToken cancellationToken)
        {
            // A null result means no devices were enumerated, and it is reported as an empty list
            // rather than an error.
            List<KeyboardDataEx>? keyboards = _retriever.GetAllKeyboardData();

            if (keyboards == null)
            {
                return new List<CollectionDatatypeItem<Datatypes.KeyboardData>>();
            }

            if (itemId.IsAll)
            {
                return keyboards.Select(keyboardData =>
                                            new CollectionDatatypeItem<Datatypes.KeyboardData>(keyboardData.Data,
                                                                                               keyboardData.ItemId,
                                                                                               keyboardData.CollectionTime)).ToList();
            }
            else
            {
                // Matching uses ItemId equality against ids of the form Keyboard_ followed by the
                // device id, so a single-item request must use that exact form to find anything.
                var itemIdData = keyboards.Where(keyboardData => keyboardData.ItemId == itemId).Select(keyboardData => new CollectionDatatypeItem<Datatypes.KeyboardData>(
                                          keyboardData.Data,
                                          keyboardData.ItemId,
                                          keyboardData.CollectionTime)).ToList();

                if (!itemIdData.Any())
                {
                    throw new System.ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
                }

                return itemIdData;
            }
        }
    }
}
