namespace Torritix.TechHub.Plugins
{
    using System.Threading;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    /// <summary>
    /// This is the implementation of the multimedia collector plugin. Use the DTP Plugin attribute to
    /// identify this plugin and make it discoverable by the framework.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class MultimediaPlugin : BaseCollectorPlugin
    {
        /// <summary>
        /// Collector Id
        /// </summary>
        private const string Id = "{281521fb-c3b0-4969-877f-192f0e4d431b}";

        /// <summary>
        /// Collector Name
        /// </summary>
        private const string Name = "Multimedia Collector Plugin";

        /// <summary>
        /// Retriever of the codec data.
        /// </summary>
        private readonly IMultimediaRetriever _retriever;

        /// <summary>
        /// Collector log Id
        /// </summary>
        private const string LogId = "MediaCol";

        /// <summary>
        /// Description of the collector.
        /// </summary>
        private const string Description = "Collect the information of Codecs";

        /// <summary>
        /// The Multimedia message if something fails.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of Codecs Data.";

        /// <summary>
        /// Initializes a new instance of the <see cref="MultimediaPlugin" /> class.
        /// </summary>
        /// <param name="agent">Agent</param>
        public MultimediaPlugin(IAgent agent)
            : base(LogId)
        {
            // The agent argument is not used; the retriever logs through the log created by the
            // base class from LogId.
            _retriever = new MultimediaRetriever(_log);
        }

        /// <summary>
        /// Collect Multimedia data from the installed audio and video codecs.
        /// </summary>
        /// <param name="itemId">Id of the item to be collected, or All.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>List of collected MultimediaData items.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<MultimediaData>> CollectMultimediaData(ItemId itemId, CancellationToken cancellationToken)
        {
            // The interface allows a null result, so it is checked before filtering; the concrete
            // retriever always returns a list.
            List<MultimediaDataEx> multimediaCodecs = _retriever.GetAllCodecData();
            if (multimediaCodecs == null)
            {
                // A null result is reported as no items rather than as an error, even for a single
                // requested item.
                return [];
            }

            if (itemId.IsAll)
            {
                return multimediaCodecs.Select(codec => new CollectionDatatypeItem<MultimediaData>(codec.Data, codec.ItemId, codec.CollectionTime)).ToList();
            }
            else
            {
                // Codecs whose names are the same in the audio and video lists share an ItemId, so
                // a single-item request can return more than one entry.
                var filteredCodecs = multimediaCodecs.Where(codec => codec.ItemId == itemId).Select(codec => new CollectionDatatypeItem<MultimediaData>(codec.Data, codec.ItemId, codec.CollectionTime)).ToList();
                if (!filteredCodecs.Any())
                {
                    // An unknown identifier throws here, while an empty "All" collection returns
                    // an empty list without error.
                    throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
                }

                return filteredCodecs;
            }
        }
    }
}
