/*
 * Builds the fixed description of each local Bluetooth adapter. Devices are enumerated by class
 * GUID and filtered by instance-id prefix, as in the dynamic retriever, so the records line up by
 * ItemId. The radio is queried once for its address, manufacturer code and connection state, and
 * those values are copied into every adapter's BluetoothStaticInfo. Vendor, product and fallback
 * instance ids are parsed out of the first hardware id, and the driver name comes from a WMI
 * lookup on the device's service. Records that fail to build are logged and skipped.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// Holds one adapter's static data together with the ItemId and UTC time that the collector
	/// passes on unchanged.
	/// </summary>
	public class BluetoothStaticDataEx
	{
		public ItemId ItemId { get; set; }
		public DateTimeOffset CollectionTime { get; set; }
		public BluetoothStaticInfo Data { get; set; }
	}

	public class BluetoothStaticRetriever(IDtpLog log) : DebugExProperty(log), IBluetoothStaticRetriever
	{
		private const string BluetoothGuid = "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}";
		private readonly IDtpLog _log = log;

		/// <summary>
		/// Returns null when no adapter passes the filter. Otherwise it returns a list that is
		/// empty if every record fails.
		/// </summary>
		public List<BluetoothStaticDataEx> GetAllBluetoothStaticData()
		{
			List<DeviceInformation> deviceList = [];
			DeviceEnumeration.GetAllDevInfoForClassGuid(BluetoothGuid, deviceList);
			List<DeviceInformation> bluetoothDevices = GetUsbBluetoothDevice(deviceList);

			if (bluetoothDevices?.Count == 0 || bluetoothDevices == null)
			{
				return null;
			}

			// Read once, so CompanyIdentifier, BthPort64Address and MacAddress are identical on
			// every adapter's record.
			var bluetoothRadioData = GetBluetoothRadioData();

			List<BluetoothStaticDataEx> dataInfoList = new(bluetoothDevices.Count);

			foreach (var deviceObj in bluetoothDevices)
			{
				BluetoothStaticDataEx bluetoothInfoEx = CreateBluetoothDataEx(deviceObj, bluetoothRadioData);
				if (bluetoothInfoEx != null)
				{
					dataInfoList.Add(bluetoothInfoEx);
				}
				else
				{
					_ = _log.Error(BluetoothCollector.ErrorMessage);
					_ = _log.Debug($"GetAllBluetoothStaticData: Fail to get this product, skip to next.");
					continue;
				}
			}

			return dataInfoList;
		}

		/// <summary>
		/// Same steps as the dynamic retriever's version, except that the raw address stays an
		/// unsigned ulong and is always padded to 12 hex digits.
		/// </summary>
		public static Tuple<string, ushort, bool, bool, ulong> GetBluetoothRadioData()
		{
			string address = string.Empty;
			ulong bthPort64Address = 0;

			bool radioOn = false;
			bool radioConnected = true;

			// get radio info
			using (var radioHandle = PInvoke.GetBluetoothRadioInfo.BluetoothFindFirstRadio(new(), out SafeFileHandle hRadio))
			using (hRadio)
			{
				// An invalid find handle means no radio was found, which leads to the
				// empty-string, zero and false result at the end.
				if (!radioHandle.IsInvalid)
				{
					radioOn = true;
					PInvoke.GetBluetoothRadioInfo.BluetoothRadioInfo radioInfo = new() { RadioInfoSize = 520 };
					var success = PInvoke.GetBluetoothRadioInfo.BluetoothGetRadioInfo(hRadio, ref radioInfo);
					if (success == 0)
					{
						bthPort64Address = radioInfo.Address;
						// X12 pads with leading zeros: 0xA1B2C3D4E5 becomes 00A1B2C3D4E5. Wider
						// values keep all their digits.
						address = bthPort64Address.ToString("X" + 12.ToString());

						// Inserts colons at positions 2, 5, 8, 11 and 14, turning 12 digits into a
						// form such as 00:A1:B2:C3:D4:E5.
						for (int i = 2; i < address.Length; address = address.Insert(i, ":"), i += 3) ;

						PInvoke.GetBluetoothRadioInfo.BluetoothDeviceInfo deviceInfo = new();
						PInvoke.GetBluetoothRadioInfo.BluetoothDeviceSearchParams searchParams = new()
						{
							SearchParamSize = (uint)Marshal.SizeOf(typeof(PInvoke.GetBluetoothRadioInfo.BluetoothDeviceSearchParams)),
							FReturnAuthenticated = false,
							FReturnRemembered = false,
							FReturnConnected = true,
							FReturnUnknown = false,
							FIssueInquiry = false,
							CTimeoutMultiplier = 0
						};
						deviceInfo.DeviceInfoSize = (uint)Marshal.SizeOf(typeof(PInvoke.GetBluetoothRadioInfo.BluetoothDeviceInfo));
						// Searches only for connected devices without a new inquiry. A zero handle
						// clears radioConnected.
						var deviceHandle = PInvoke.GetBluetoothRadioInfo.BluetoothFindFirstDevice(ref searchParams, ref deviceInfo);
						if (deviceHandle == IntPtr.Zero)
						{
							radioConnected = false;
						}
						else
						{
							_ = BluetoothDynamicRetriever.BluetoothFindDeviceClose(deviceHandle);
						}
						return Tuple.Create(address, radioInfo.Manufacturer, radioOn, radioConnected, bthPort64Address);
					}
				}

				return Tuple.Create(string.Empty, (ushort)0, false, false, (ulong)0);
			}
		}

		/// <summary>
		/// Any exception inside, such as an empty HardwareIds list, makes this return null so that
		/// only this device is dropped.
		/// </summary>
		private BluetoothStaticDataEx CreateBluetoothDataEx(
			DeviceInformation deviceObj, Tuple<string, ushort, bool, bool, ulong> bluetoothRadioData)
		{
			try
			{
				// These stay null when their marker is absent from the hardware id. They become
				// empty when the marker exists but no second piece follows the split.
				string vendorId = null, productId = null;
				string[] ids;

				// The date is read as-is. Later its kind is relabelled UTC without shifting the
				// clock value, because Timestamp.FromDateTime rejects non-UTC values.
				DateTime driverDate = deviceObj.DriverDate;
				string hardwareIds = deviceObj.HardwareIds[0];
				string name = deviceObj.Description;
				string deviceInstanceId = deviceObj.DeviceId;
				// Fallback instance id. For PCI\VEN_1234&DEV_5678, splitting on DEV_ and & gives
				// PCI\VEN_1234 and 5678, and 5678 is kept.
				if (string.IsNullOrWhiteSpace(deviceInstanceId) && hardwareIds.Contains("DEV_"))
				{
					ids = hardwareIds.Split(["DEV_", "&"], StringSplitOptions.RemoveEmptyEntries);
					deviceInstanceId = ids.Length > 1 ? ids[1] : string.Empty;
				}
				// For USB\VID_1234&PID_5678, splitting on VID_ and & gives USB\, 1234 and
				// PID_5678, so the vendor id is 1234.
				if (hardwareIds.Contains("VID_"))
				{
					ids = hardwareIds.Split(["VID_", "&"], StringSplitOptions.RemoveEmptyEntries);
					vendorId = ids.Length > 1 ? ids[1] : string.Empty;
				}
				// VEN_ is tried only when VID_ gave nothing, so a hardware id containing both
				// keeps the VID_ value.
				if (string.IsNullOrWhiteSpace(vendorId) && hardwareIds.Contains("VEN_"))
				{
					ids = hardwareIds.Split(["VEN_", "&"], StringSplitOptions.RemoveEmptyEntries);
					vendorId = ids.Length > 1 ? ids[1] : string.Empty;
				}
				// For USB\VID_1234&PID_5678, splitting on PID_ and & gives USB\VID_1234 and 5678,
				// so the product id is 5678.
				if (hardwareIds.Contains("PID_"))
				{
					ids = hardwareIds.Split(["PID_", "&"], StringSplitOptions.RemoveEmptyEntries);
					productId = ids.Length > 1 ? ids[1] : string.Empty;
				}

				// The driver name is looked up only when a service name exists; otherwise
				// DriverName stays null.
				string driverName = string.IsNullOrEmpty(deviceObj.Service)
					? null
					: WmiQueryHelper.QuerySystemDriverProperty(deviceObj.Service);

				// Collect
				return new()
				{
					ItemId = new ItemId(@$"Bluetooth_{deviceInstanceId}"),
					CollectionTime = DateTimeOffset.UtcNow,
					Data = new BluetoothStaticInfo
					{
						Name = name,
						Description = "Bluetooth",
						Manufacturer = deviceObj.Manufacturer,
						HardwareIds = hardwareIds,
						ClassGuid = deviceObj.ClassGuid,
						CompanyIdentifier = bluetoothRadioData.Item2,
						DriverVersion = deviceObj.DriverVersion,
						InfName = deviceObj.InfFile,
						DriverProvider = deviceObj.DriverProvider,
						VendorId = vendorId,
						DeviceInstanceId = deviceInstanceId,
						ProductId = productId,
						DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(driverDate, DateTimeKind.Utc)),
						Service = deviceObj.Service,
						DriverName = driverName,

						BthPort64Address = bluetoothRadioData.Item5,
						MacAddress = bluetoothRadioData.Item1,
					},
				};
			}
			catch (Exception ex)
			{
				// Logs the general error first and then the exception details at debug level,
				// matching the dynamic retriever.
				_ = _log.Error(BluetoothCollector.ErrorMessage);
				_ = _log.Debug($"{nameof(BluetoothStaticDataEx)}: An exception occurred while creating {nameof(BluetoothStaticDataEx)} : {ex}");
				return null;
			}
		}

		/// <summary>
		/// Same prefix filter as the dynamic retriever, so both lists cover the same adapters and
		/// produce matching Bluetooth_ item ids.
		/// </summary>
		private static List<DeviceInformation> GetUsbBluetoothDevice(List<DeviceInformation> devicesInfo)
		{
			return [.. devicesInfo.Where(o => o.DeviceId.StartsWith("USB", StringComparison.OrdinalIgnoreCase) ||
											o.DeviceId.StartsWith("QCA", StringComparison.OrdinalIgnoreCase) ||
											o.DeviceId.StartsWith("IBTPCIBUS", StringComparison.OrdinalIgnoreCase))];
		}
	}
}
