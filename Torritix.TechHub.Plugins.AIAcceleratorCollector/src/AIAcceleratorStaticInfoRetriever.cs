/*
 * Builds accelerator records by enumerating the devices of each setup class GUID in a fixed list,
 * and tags each device with the type paired to that GUID. Software-enumerated devices are dropped.
 * A device whose record cannot be built is logged and skipped, so one failing device does not stop
 * the rest.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
	public class AIAcceleratorStaticInfoRetriever : IAIAcceleratorStaticInfoRetriever
	{
		private readonly IDtpLog _log;
		/// <summary>
		/// List order sets output order, so every NPU record comes before every GPU record.
		/// </summary>
		private readonly List<(AcceleratorType acceleratorType, string guid)> GuidList = [
			(AcceleratorType.Npu,"{f01a9d53-3ff6-48d2-9f97-c8a7004be10c}"),
			(AcceleratorType.Gpu,"{4d36e968-e325-11ce-bfc1-08002be10318}")
		];

		public AIAcceleratorStaticInfoRetriever(IDtpLog log)
		{
			_log = log;
		}

		public List<AIAcceleratorStaticInfoEx> GetAllAIAcceleratorStaticInfo()
		{
			var ret = new List<AIAcceleratorStaticInfoEx>();

			foreach (var pair in GuidList)
			{
				var acceleratorType = pair.acceleratorType;
				var guid = pair.guid;

				var infoList = new List<DeviceInformation>();
				// Fills the supplied list in place. A class with no devices adds nothing and is
				// skipped.
				DeviceEnumeration.GetAllDevInfoForClassGuid(guid, infoList);
				if (infoList == null || infoList.Count == 0)
				{
					continue;
				}
				foreach (var devInfo in infoList)
				{
					// Skip if the accelerator is a software device
					if (devInfo.Enumerator.Equals("SWD", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					var staticInfo = CreateAIAcceleratorStaticInfoEx(acceleratorType, devInfo);
					// Null means the builder caught an exception and already logged it.
					if (staticInfo == null)
					{
						_log.Error(AIAcceleratorCollector.ErrorMessage).Debug($"GetAllAIAcceleratorStaticInfo: Fail to get this product {devInfo.DeviceId} info, skip to next.");
						continue;
					}
					ret.Add(staticInfo);
				}
			}
			return ret;
		}

		private AIAcceleratorStaticInfoEx CreateAIAcceleratorStaticInfoEx(AcceleratorType acceleratorType, DeviceInformation devInfo)
		{
			try
			{
				// The driver name is queried only when the device reports a service; otherwise it
				// stays null. An exception from the query is caught below, and the device is then
				// skipped.
				var driverName = string.IsNullOrEmpty(devInfo.Service) ? null : WmiQueryHelper.QuerySystemDriverProperty(devInfo.Service);

				// The item id is "Accelerator_" followed by the device instance id. The driver
				// date is marked UTC first because Timestamp.FromDateTime rejects any other
				// DateTimeKind.
				return new AIAcceleratorStaticInfoEx
				{
					ItemId = new ItemId($"Accelerator_{devInfo.DeviceId}"),
					CollectionTime = DateTimeOffset.UtcNow,
					Data = new AIAcceleratorStaticInfo
					{
						Name = devInfo.Name,
						DeviceInstanceId = devInfo.DeviceId,
						AcceleratorType = acceleratorType,
						Enumerator = devInfo.Enumerator,
						Manufacturer = devInfo.Manufacturer,
						DeviceBusID = devInfo.PDO,
						Luid = devInfo.Luid,
						DriverName = driverName,
						DriverVersion = devInfo.DriverVersion,
						DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(devInfo.DriverDate, DateTimeKind.Utc)),
						DriverProvider = devInfo.DriverProvider
					}
				};
			}
			catch (Exception ex)
			{
				_log.Error(AIAcceleratorCollector.ErrorMessage).Debug($"{nameof(CreateAIAcceleratorStaticInfoEx)}: An exception occurred while creating {nameof(AIAcceleratorStaticInfoEx)} : {ex}");
				// Returning null lets the enumeration loop skip this device instead of aborting
				// the whole collection.
				return null;
			}
		}
	}
}
