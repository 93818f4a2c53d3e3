/*
 * Builds the changing Bluetooth state of each local adapter. Devices are enumerated by class GUID
 * and narrowed to USB, QCA or IBTPCIBUS instance ids, and then the radio is queried once per call.
 * That single radio result is copied into a BluetoothDynamicInfo record for every adapter,
 * together with the adapter's location and the current power status. GetBluetoothRadioData opens
 * the first radio, reads its address, formats it as colon-separated hex and checks whether any
 * connected remote device exists. A device whose record fails to build is logged and skipped, so
 * the list can be shorter than the adapter count.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// Holds one adapter's dynamic data together with the ItemId and UTC time that the collector
	/// passes on unchanged.
	/// </summary>
	public class BluetoothDynamicDataEx
	{
		public ItemId ItemId { get; set; }
		public DateTimeOffset CollectionTime { get; set; }
		public BluetoothDynamicInfo Data { get; set; }
	}

	public class BluetoothDynamicRetriever(IDtpLog log) : DebugExProperty(log), IBluetoothDynamicRetriever
	{
		private const string BluetoothGuid = "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}";
		private readonly IDtpLog _log = log;

		/// <summary>
		/// Returns null when no adapter passes the filter. Otherwise it returns a list that is
		/// empty if every record fails.
		/// </summary>
		public List<BluetoothDynamicDataEx> GetAllBluetoothDynamicData()
		{
			List<DeviceInformation> deviceList = [];
			DeviceEnumeration.GetAllDevInfoForClassGuid(BluetoothGuid, deviceList);
			List<DeviceInformation> bluetoothDevices = GetUsbBluetoothDevice(deviceList);

			if (bluetoothDevices?.Count == 0 || bluetoothDevices == null)
			{
				return null;
			}

			// Queried once rather than per device, so every adapter in the list reports the same
			// radio flags and port address.
			var bluetoothRadioData = GetBluetoothRadioData();

			List<BluetoothDynamicDataEx> dataInfoList = new(bluetoothDevices.Count);

			foreach (var deviceObj in bluetoothDevices)
			{
				BluetoothDynamicDataEx bluetoothInfoEx = CreateBluetoothDataEx(deviceObj, bluetoothRadioData);
				if (bluetoothInfoEx != null)
				{
					dataInfoList.Add(bluetoothInfoEx);
				}
				else
				{
					_ = _log.Error(BluetoothCollector.ErrorMessage);
					_ = _log.Debug($"GetAllBluetoothDynamicData: Fail to get this product, skip to next.");
					continue;
				}
			}

			return dataInfoList;
		}

		/// <summary>
		/// The tuple holds the formatted address, manufacturer code, whether a radio was found,
		/// whether a connected device was found, and the raw address. If no radio is found or its
		/// info cannot be read, it returns an empty string, zeros and two false flags.
		/// </summary>
		public static Tuple<string, ushort, bool, bool, long> GetBluetoothRadioData()
		{
			string address = string.Empty;
			int length = 0;

			long bthPort64Address = 0;
			bool radioOn = false;
			// Starts true and is cleared only when the connected-device search finds nothing.
			bool radioConnected = true;

			// get radio info
			using (var radioHandle = PInvoke.GetBluetoothRadioInfo.BluetoothFindFirstRadio(new(), out SafeFileHandle hRadio))
			using (hRadio)
			{
				if (!radioHandle.IsInvalid)
				{
					radioOn = true;
					PInvoke.GetBluetoothRadioInfo.BluetoothRadioInfo radioInfo = new() { RadioInfoSize = 520 };
					var success = PInvoke.GetBluetoothRadioInfo.BluetoothGetRadioInfo(hRadio, ref radioInfo);
					// Zero is the success code for this call; any other value falls through to the
					// empty result.
					if (success == 0)
					{
						bthPort64Address = Convert.ToInt64(radioInfo.Address);
						// Short hex strings get leading zeros, for example "A1B2C3D4E5" (10
						// digits) becomes "00A1B2C3D4E5" (12 digits). Like the static retriever,
						// this is padded to 12.
						if (bthPort64Address.ToString("X").Length < 12)
						{
							length = 12;
							address = bthPort64Address.ToString("X" + length.ToString());
						}
						else
						{
							address = bthPort64Address.ToString("X");
						}

						// Inserts a colon before each pair of digits after the first. For 12
						// digits it inserts at positions 2, 5, 8, 11 and 14, giving 17 characters
						// such as 00:A1:B2:C3:D4:E5.
						for (int i = 2; i < address.Length; address = address.Insert(i, ":"), i += 3) ;

						PInvoke.GetBluetoothRadioInfo.BluetoothDeviceInfo deviceInfo = new();
						// Asks only for currently connected devices and issues no new inquiry, so
						// the search reports existing connections without a discovery scan.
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
						// The native search reads this size field, so it is filled in before the
						// call.
						deviceInfo.DeviceInfoSize = (uint)Marshal.SizeOf(typeof(PInvoke.GetBluetoothRadioInfo.BluetoothDeviceInfo));
						var deviceHandle = PInvoke.GetBluetoothRadioInfo.BluetoothFindFirstDevice(ref searchParams, ref deviceInfo);
						// A zero handle means no connected device matched. Otherwise only the
						// first match matters, and the search handle is closed straight away.
						if (deviceHandle == IntPtr.Zero)
						{
							radioConnected = false;
						}
						else
						{
							_ = BluetoothFindDeviceClose(deviceHandle);
						}
						// The device search handle is closed here.
						return Tuple.Create(address, radioInfo.Manufacturer, radioOn, radioConnected, bthPort64Address);

					}
				}

				return Tuple.Create(string.Empty, (ushort)0, false, false, (long)0);
			}
		}

		/// <summary>
		/// The static retriever also calls this to close its own device search handle.
		/// </summary>
		[DllImport("bthprops.cpl", SetLastError = true)]
		internal static extern bool BluetoothFindDeviceClose(IntPtr hFind);

		/// <summary>
		/// Returns null instead of throwing, so one bad device drops only its own record.
		/// </summary>
		private BluetoothDynamicDataEx CreateBluetoothDataEx(
			DeviceInformation driverObj, Tuple<string, ushort, bool, bool, long> bluetoothRadioData)
		{
			try
			{
				// Throws when HardwareIds is empty, and the catch below turns that into a null
				// record.
				string hardwareIds = driverObj.HardwareIds[0];
				string instanceDescription = driverObj.Description;
				string deviceInstanceId = driverObj.DeviceId;

				// Skip out driver name since its not be used in dynamic apps.
				if (!string.IsNullOrEmpty(driverObj.Service))
				{
					_ = WmiQueryHelper.QuerySystemDriverProperty(driverObj.Service);
				}

				// Fallback id taken from the hardware id. For PCI\VEN_1234&DEV_5678 the split
				// yields PCI\VEN_1234 and 5678, and the second piece becomes the instance id.
				if (string.IsNullOrWhiteSpace(deviceInstanceId) && hardwareIds.Contains("DEV_"))
				{
					var array = hardwareIds.Split(["DEV_", "&"], StringSplitOptions.RemoveEmptyEntries);
					deviceInstanceId = array.Length > 1 ? array[1] : string.Empty;
				}
				// Collect
				BluetoothDynamicDataEx bluetoothInfoEx = new()
				{
					ItemId = new ItemId(@$"Bluetooth_{deviceInstanceId}"),
					CollectionTime = DateTimeOffset.UtcNow,
					Data = new BluetoothDynamicInfo
					{
						DeviceLocation = driverObj.Location,
						RadioOn = bluetoothRadioData.Item3,
						RadioConnected = bluetoothRadioData.Item4,
						PowerStatus = PowerStatusHelper.GetCurrentPowerStatus()
					},
				};
				// A nonzero raw address adds the BluetoothPort capability. Without a readable
				// radio the address stays zero and nothing is added.
				if (bluetoothRadioData.Item5 > 0)
				{
					bluetoothInfoEx.Data.Capability.Add("BluetoothPort");
				}
				return bluetoothInfoEx;
			}
			catch (Exception ex)
			{
				_ = _log.Error(BluetoothCollector.ErrorMessage);
				_ = _log.Debug($"{nameof(BluetoothDynamicDataEx)}: An exception occurred while creating {nameof(BluetoothDynamicDataEx)} : {ex}");
				return null;
			}
		}

		/// <summary>
		/// Keeps only devices whose instance id starts with USB, QCA or IBTPCIBUS, ignoring case.
		/// The static retriever applies the same test, so both produce the same set of ItemIds.
		/// </summary>
		private static List<DeviceInformation> GetUsbBluetoothDevice(List<DeviceInformation> devicesInfo)
		{
			return [.. devicesInfo.Where(o => o.DeviceId.StartsWith("USB", StringComparison.OrdinalIgnoreCase) ||
											o.DeviceId.StartsWith("QCA", StringComparison.OrdinalIgnoreCase) ||
											o.DeviceId.StartsWith("IBTPCIBUS", StringComparison.OrdinalIgnoreCase))];
		}
	}
}
