/*
 * Collects AI accelerator records by asking a retriever, built in the constructor, for every
 * accelerator currently found. Each retrieved record is repackaged as a collection item holding
 * its data, item id and collection time. The method returns either all items or only those whose
 * id matches the request.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins
{
	[DtpPlugin(Id, Name, Description)]
	public class AIAcceleratorCollector : BaseCollectorPlugin
	{
		private const string Id = "{7f04b580-c0bf-4c08-af0a-50cf4859b729}";
		private const string Name = "AI Accelerator Collector Plugin";
		private const string LogId = "AIAccelCol";
		private const string Description = "Collect AI accelerator data";
		private readonly IAIAcceleratorStaticInfoRetriever _retriever;

		internal const string ErrorMessage = "Failure during the collection of AI accelerator information.";

		public AIAcceleratorCollector(IAgent agent) : base(LogId)
		{
			_retriever = new AIAcceleratorStaticInfoRetriever(_log);
		}

		[CollectionMethod]
		private List<CollectionDatatypeItem<AIAcceleratorStaticInfo>> CollectAIAcceleratorStaticInfo(ItemId itemId, CancellationToken cancellationToken)
		{
			// The retriever enumerates the devices again on every call, so each collection
			// reflects the devices present at that moment.
			List<AIAcceleratorStaticInfoEx> staticInfoList = _retriever.GetAllAIAcceleratorStaticInfo();
			if (staticInfoList == null)
			{
				// A null list from the retriever is reported as no items rather than as an error.
				return [];
			}
			if (itemId.IsAll)
			{
				return staticInfoList.Select(info => new CollectionDatatypeItem<AIAcceleratorStaticInfo>(info.Data, info.ItemId, info.CollectionTime)).ToList();
			}
			else
			{
				var result = staticInfoList.Where(info => info.ItemId == itemId).Select(info => new CollectionDatatypeItem<AIAcceleratorStaticInfo>(info.Data, info.ItemId, info.CollectionTime)).ToList();
				if (!result.Any())
				{
					// Only a request for a specific id throws when nothing matches. A request for
					// all items returns an empty list instead.
					throw new System.ArgumentOutOfRangeException("itemId", $"This itemId {itemId} does not exist");
				}
				return result;
			}
		}
	}
}
