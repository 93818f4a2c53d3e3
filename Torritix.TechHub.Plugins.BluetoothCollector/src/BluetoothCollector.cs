/*
 * Gathers Bluetooth adapter data through three collection entry points: static details, dynamic
 * radio state and connected-device data. Each one calls its own retriever and wraps every record
 * in a CollectionDatatypeItem that carries the record's ItemId and collection time. Every call
 * fetches the full list again and then narrows it. A request for all items returns everything,
 * while a single ItemId must match at least one record or the call throws. The retrievers are
 * created once in the constructor and share the logger that the base class sets up from the log
 * id.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins
{
	[DtpPlugin("{8d94a7d5-1635-4ce9-8e1a-3d5b03082f7c}", "Bluetooth Collector Plugin", "Collect the information of the Bluetooth")]
	public class BluetoothCollector : BaseCollectorPlugin
	{
		private const string Id = "{8d94a7d5-1635-4ce9-8e1a-3d5b03082f7c}";
		private const string Name = "Bluetooth Collector Plugin";
		private const string LogId = "BthColl";
		private const string Description = "Collect the information of the Bluetooth";
		private readonly IBluetoothStaticRetriever _staticRetriever;
		private readonly IBluetoothDynamicRetriever _dynamicRetriever;
		private readonly IConnectedBluetoothRetriever _connectedBluetoothRetriever;
		/// <summary>
		/// Shared with the retrievers, which log it at error level just before their detailed debug
		/// message whenever a device record cannot be built.
		/// </summary>
		internal const string ErrorMessage = "Failure during the collection of Bluetooth information.";

		/// <summary>
		/// The base constructor runs before this body, so _log is already built from LogId when it
		/// is handed to each retriever.
		/// </summary>
		public BluetoothCollector(IAgent agent) : base(LogId)
		{
			_staticRetriever = new BluetoothStaticRetriever(_log);
			_dynamicRetriever = new BluetoothDynamicRetriever(_log);
			_connectedBluetoothRetriever = new ConnectedBluetoothRetriever(_log);
		}

		#region Collection

		[CollectionMethod]
		private List<CollectionDatatypeItem<Datatypes.BluetoothStaticInfo>> CollectBluetoothStaticInfo(ItemId itemId, CancellationToken cancellationToken)
		{
			// A null list means no adapter passed the retriever's device filter. That case yields
			// an empty result rather than an error, even when a specific itemId was asked for.
			List<BluetoothStaticDataEx> staticList = _staticRetriever.GetAllBluetoothStaticData();
			if (staticList == null)
			{
				return [];
			}

			if (itemId.IsAll)
			{
				return staticList
					.Select(bluetoothInfo => new CollectionDatatypeItem<Datatypes.BluetoothStaticInfo>(bluetoothInfo.Data, bluetoothInfo.ItemId, bluetoothInfo.CollectionTime))
					.ToList();
			}

			// Matching uses ItemId equality. Ids are built as Bluetooth_ plus the device instance
			// id, so every record sharing that id is returned together.
			List<CollectionDatatypeItem<Datatypes.BluetoothStaticInfo>> result = staticList
				.Where(o => o.ItemId == itemId)
				.Select(o => new CollectionDatatypeItem<Datatypes.BluetoothStaticInfo>(o.Data, o.ItemId, o.CollectionTime)).ToList();

			// A retriever can return an empty, non-null list when every device failed to build.
			// For a specific id that also lands here and throws instead of returning nothing.
			if (!result.Any())
			{
				throw new System.ArgumentOutOfRangeException(nameof(itemId), @$"This itemId {itemId} does not exist");
			}

			return result;
		}

		[CollectionMethod]
		private List<CollectionDatatypeItem<Datatypes.BluetoothDynamicInfo>> CollectBluetoothDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
		{
			// Same flow as the static method: null gives an empty result, IsAll returns every
			// record, and a specific id is filtered and must match.
			List<BluetoothDynamicDataEx> dynamicList = _dynamicRetriever.GetAllBluetoothDynamicData();
			if (dynamicList == null)
			{
				return [];
			}

			if (itemId.IsAll)
			{
				return dynamicList
					.Select(bluetoothInfo => new CollectionDatatypeItem<Datatypes.BluetoothDynamicInfo>(bluetoothInfo.Data, bluetoothInfo.ItemId, bluetoothInfo.CollectionTime))
					.ToList();
			}

			List<CollectionDatatypeItem<Datatypes.BluetoothDynamicInfo>> result = dynamicList
				.Where(o => o.ItemId == itemId)
				.Select(o => new CollectionDatatypeItem<Datatypes.BluetoothDynamicInfo>(o.Data, o.ItemId, o.CollectionTime)).ToList();

			if (!result.Any())
			{
				throw new System.ArgumentOutOfRangeException(nameof(itemId), @$"This itemId {itemId} does not exist");
			}

			return result;
		}

		[CollectionMethod]
		private List<CollectionDatatypeItem<Datatypes.ConnectedBluetoothStaticData>> CollectConnectedBluetoothStaticData(ItemId itemId, CancellationToken cancellationToken)
		{
			// Applies the same null, all-items and filter-or-throw handling as the two methods
			// above, here to connected-device data.
			List<ConnectedBluetoothStaticDataEx> connectedInfoList = _connectedBluetoothRetriever.GetAllConnectedBluetoothData();
			if (connectedInfoList == null)
			{
				return [];
			}

			if (itemId.IsAll)
			{
				return connectedInfoList.Select(o => new CollectionDatatypeItem<Datatypes.ConnectedBluetoothStaticData>(o.Data, o.ItemId, o.CollectionTime))
					.ToList();
			}

			List<CollectionDatatypeItem<Datatypes.ConnectedBluetoothStaticData>> result = connectedInfoList
				.Where(o => o.ItemId == itemId)
				.Select(o => new CollectionDatatypeItem<Datatypes.ConnectedBluetoothStaticData>(o.Data, o.ItemId, o.CollectionTime)).ToList();

			if (!result.Any())
			{
				throw new System.ArgumentOutOfRangeException(nameof(itemId), @$"This itemId {itemId} does not exist");
			}

			return result;
		}
		#endregion
	}
}
