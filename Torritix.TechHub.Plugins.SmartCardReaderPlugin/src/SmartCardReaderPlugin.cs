using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Represents a plugin for collecting SmartCard Reader data.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [DtpPlugin(Id, Name, Description)]
    public class SmartCardReaderPlugin : BaseCollectorPlugin
    {
        /// <summary>
        /// Represents the ID of the plugin.
        /// </summary>
        private const string Id = "{8770d179-a652-49b1-bed3-b2a215bb81fe}";

        /// <summary>
        /// Represents the name of the plugin.
        /// </summary>
        private const string Name = "SmartCard Reader Collector Plugin";

        /// <summary>
        /// Represents the log identifier.
        /// </summary>
        private const string LogId = "SmartCardReader";

        /// <summary>
        /// Represents the description of the plugin.
        /// </summary>
        private const string Description = "Collect the information of SmartCard Reader";

        /// <summary>
        /// Represents an instance of the ISmartCardReaderRetriever interface.
        /// </summary>
        private readonly ISmartCardReaderRetriever _retriever;

        /// <summary>
        /// Represents an error message for the collection of SmartCard Reader data.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of SmartCard Reader Data.";

        /// <summary>
        /// Creates an instance of the <see cref="SmartCardReaderPlugin"/> class
        /// </summary>
        public SmartCardReaderPlugin(IAgent agent) : base(LogId)
        {
            // The retriever is built here rather than injected, so every plugin instance talks to
            // WinSCard through its own context and card handles; the agent argument is not used.
            _retriever = new SmartCardReaderRetriever(_log);
        }

        /// <summary>
        /// Collects the SmartCard Reader data.
        /// </summary>
        /// <param name="itemId">The ID of the item.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A list of CollectionDatatypeItem<SmartCardReaderData> objects.</returns>
        [CollectionMethod]
        private List<CollectionDatatypeItem<SmartCardReaderData>> CollectSmartCardReaderData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var scReaders = _retriever.GetAllSmartCardReaderData();

            // A null from the retriever means no readers were found, no context could be
            // established or the reader list failed; all of these give an empty result instead of
            // an error.
            if (scReaders == null)
            {
                return new List<CollectionDatatypeItem<SmartCardReaderData>>();
            }

            // An "all" request returns every reader, including an empty list when every reader was
            // skipped, and never throws.
            if (itemId.IsAll)
            {
                return scReaders.Select(scReaderData => new CollectionDatatypeItem<SmartCardReaderData>(scReaderData.Data, scReaderData.ItemId, scReaderData.CollectionTime))
                .ToList();
            }

            // A single ID is matched by equality against IDs of the form "SmartCard_" plus the
            // device instance ID, so it only finds readers present in this collection pass.
            var outputValue = scReaders.Where(scReaderData => scReaderData.ItemId == itemId).Select(scReaderData => new CollectionDatatypeItem<SmartCardReaderData>(scReaderData.Data, scReaderData.ItemId, scReaderData.CollectionTime))
                .ToList();

            // Unlike the "all" case, asking for one ID that is not present throws rather than
            // returning an empty list.
            if (!outputValue.Any())
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");

            return outputValue;
        }
    }
}
