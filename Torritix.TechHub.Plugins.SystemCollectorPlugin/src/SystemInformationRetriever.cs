namespace Torritix.TechHub.Plugins
{
	using System.Collections.Generic;
	using System.Net;
	using System.Runtime.InteropServices;
	using Datatypes;
	using Google.Protobuf.WellKnownTypes;
	using Sdk.Common;
	using Sdk.Common.Utilities.Logging;
	using static Datatypes.SystemInformation.Types;
	using CPSInterfaces = Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

	/// <summary>
	/// Builds one SystemInformationEx snapshot from SMBIOS data, the host name and the timer
	/// resolution; any failure yields null rather than a partial record.
	/// </summary>
	public class SystemInformationRetriever : ISystemInformationRetriever
	{
		private readonly IDtpLog _log = null!;
		private readonly ISystemInformationBiosDataRetriever _smBiosData = null!;
		private readonly ITimerResolutionRetriever _timerResolutionRetriever = null!;

		/// <summary>
		/// For validation of expected SystemChassisType, enter all System Chassis Types that are designed for a laptop device
		/// </summary>
		private readonly IReadOnlyList<SystemChassisType> LaptopCatalogue = new List<SystemChassisType>()
		{
			SystemChassisType.Portable,
			SystemChassisType.Laptop,
			SystemChassisType.DockingStation,
			SystemChassisType.SubNotebook,
			SystemChassisType.Notebook,
			SystemChassisType.HandHeld,
			SystemChassisType.Convertible,
		};

		/// <summary>
		/// Initializes a new instance of the SystemInformationRetriever class.
		/// </summary>
		/// <param name="log"> The log.</param>
		/// <param name="cps"> Common platform services</param>
		/// <param name="timerResolutionRetriever"> For getting timer resolution</param>
		public SystemInformationRetriever(IDtpLog log, CPSInterfaces.ICommonPlatformServices cps, ITimerResolutionRetriever timerResolutionRetriever)
		{
			_log = log;
			// This constructor always builds its own BIOS data reader from the platform services;
			// the other overload lets a caller supply one.
			_smBiosData = new SystemInformationBiosDataRetriever(cps);
			_timerResolutionRetriever = timerResolutionRetriever;
		}

		/// <summary>
		/// Initializes a new instance of the SystemInformationRetriever class. Supporting method
		/// </summary>
		/// <param name="log"> The log.</param>
		/// <param name="biosDataRetriever"> BIOS Data</param>
		/// <param name="timerResolutionRetriever"> For getting timer resolution</param>
		public SystemInformationRetriever(IDtpLog log, ISystemInformationBiosDataRetriever biosDataRetriever, ITimerResolutionRetriever timerResolutionRetriever)
		{
			_log = log;
			_smBiosData = biosDataRetriever;
			_timerResolutionRetriever = timerResolutionRetriever;
		}

		/// <summary>
		/// A value outside the enum's defined members, or a missing value, maps to Unspecified, so
		/// the record never carries an undefined chassis number.
		/// </summary>
		private static SystemChassisType GetChassisType(sbyte? type)
		{
			if (type != null && EnumValidator.IsValid((SystemChassisType)type.Value))
			{
				return (SystemChassisType)type.Value;
			}

			return SystemChassisType.ChassisTypeReservedId;
		}

		/// <summary>
		/// Get catalogue of the system base on chassis type
		/// To differentiate between laptops and 2 in 1 tablets with pen
		/// </summary>
		/// <param name="type">ChassisType</param>
		/// <returns>SystemChassisCatalogue</returns>
		private SystemChassisCatalogue GetChassisCatalogue(sbyte? type)
		{
			// Any known chassis number outside the laptop list counts as Desktop, including values
			// GetChassisType would report as Unspecified; only a missing value gives Unknown.
			if (type != null)
			{
				return LaptopCatalogue.Contains((SystemChassisType)type.Value) ? SystemChassisCatalogue.LaptopCatalogue : SystemChassisCatalogue.DesktopCatalogue;
			}

			return SystemChassisCatalogue.UnknownCatalogue;
		}

		/// <summary>
		/// A null date stays null so the protobuf field is left unset. Timestamp.FromDateTime
		/// requires a UTC kind and throws otherwise, which lands in the caller's catch.
		/// </summary>
		private static Timestamp? DateTimeToTimestamp(DateTime? timeSource)
		{
			if (timeSource == null)
			{
				return null;
			}

			return Timestamp.FromDateTime(timeSource.Value);
		}

		public SystemInformationEx? GetSystemInformation()
		{
			try
			{
				// The chassis type is read twice, once for the type and once for the catalogue, so
				// both calls must agree for the two fields to match.
				return new SystemInformationEx
				{
					InstanceId = "System",
					CollectionTime = DateTimeOffset.UtcNow,
					Info = new SystemInformation
					{
						BiosVersion = _smBiosData.GetBiosVersion(),
						ChassisType = GetChassisType(_smBiosData.GetChassisType()),
						ChassisCatalogue = GetChassisCatalogue(_smBiosData.GetChassisType()),
						Name = _smBiosData.GetSystemProductName(),
						ServiceTag = _smBiosData.GetSystemServiceTag(),
						AssetTag = _smBiosData.GetAssetTag(),
						ManufactureDate = DateTimeToTimestamp(_smBiosData.GetManufactureDate()),
						FirstPowerDate = DateTimeToTimestamp(_smBiosData.GetFirstPowerOnDate()),
						Hostname = Dns.GetHostName(),
						Capability = { "SystemInfo" },
						Manufacturer = _smBiosData.GetSystemManufacturer(),
						TimerResolutionInNS = _timerResolutionRetriever.GetTimerResolution(),
						SkuNumber = _smBiosData.GetSkuNumber(),
					},
				};
			}
			catch (Exception ex)
			{
				// Any exception from a getter, the host name lookup or the timer read discards the
				// whole record and returns null.
				_log.Error("Failure during the collection of Operating System information.")
					.Debug(ex, "GetSystemInformation: An exception occurred while creating SystemInformationEx.");
				return null;
			}
		}
	}

	/// <summary>
	/// File History BackupStatus
	/// </summary>
	public enum FHBackupStatus
	{
		/// <summary>
		/// The member order fixes the numeric values the COM interface returns through
		/// GetBackupStatus; reordering changes their meaning.
		/// </summary>
		Disabled,
		DisabledByGP,
		Enabled,
		Rehydrating,
		MaxBackupStatus,
	}

	/// <summary>
	/// Specific interface to collect the File History BackupStatus
	/// </summary>
	[Guid("6A5FEA5B-BF8F-4EE5-B8C3-44D8A0D7331C")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFhConfigMgr
	{
		/// <summary>
		/// Method order must match the COM vtable layout of the interface with this GUID;
		/// LoadConfiguration comes before GetBackupStatus.
		/// </summary>
		void LoadConfiguration();
		void CreateDefaultConfiguration(int overwriteIfExists);
		void SaveConfiguration();
		void AddRemoveExcludeRule(int add, int category, [MarshalAs(UnmanagedType.BStr)] string item);
		void GetIncludeExcludeRules(int include, int category, out IntPtr iterator);
		void GetLocalPolicy(int localPolicyType, out ulong policyValue);
		void SetLocalPolicy(int localPolicyType, ulong policyValue);
		void GetBackupStatus(out FHBackupStatus backupStatus);
	};
}
