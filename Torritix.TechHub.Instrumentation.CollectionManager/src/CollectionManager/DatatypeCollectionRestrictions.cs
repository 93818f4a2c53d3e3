using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Common.Utilities.Helpers;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// Per machine, provides throttled and blocked collections.
/// </summary>
public sealed class DatatypeCollectionRestrictions
{
	/// <summary>
	/// Throttle is a collection optimization that reduces the number of collections and
	/// potentially number of samples of some datatypes.
	/// </summary>
	public ReadOnlyCollection<DatatypeId> ThrottledDatatypes { get; private set; }
	/// <summary>
	/// Any() needs a non-null collection; every constructor path sets both lists before this can be
	/// read.
	/// </summary>
	public bool HasThrottledDatatype => ThrottledDatatypes.Any();
	/// <summary>
	/// There are known stability issues with EC IO and EC MM IO.
	/// To better protect customers, some datatypes are blocked by default on certain models.
	/// </summary>
	public ReadOnlyCollection<DatatypeId> BlockedDatatypes { get; private set; }
	public bool HasBlockedDatatype => BlockedDatatypes.Any();

	/// <summary>
	/// Never throws for a lookup failure: a missing SMBIOS, an SmiAction of None, or any exception
	/// all yield an instance with no restrictions.
	/// </summary>
	public static async Task<DatatypeCollectionRestrictions> CreateAsync(
		ICommonPlatformServices cps,
		IDataManager dataManager,
		IDtpLog log,
		CancellationToken ct)
	{
		try
		{
			// Null services or a null SMBIOS instance means model and BIOS version cannot be read,
			// so nothing is restricted.
			var smBiosInstance = cps?.SmBiosInstance;
			if (smBiosInstance is null)
			{
				return new DatatypeCollectionRestrictions();
			}
			var model = smBiosInstance.GetSystemProductName();
			var biosVer = smBiosInstance.GetBiosVersion();
			// The action is looked up by the pair of model and BIOS version, so the same model can
			// be restricted on one BIOS and not on another.
			var smiAction = await dataManager.GetSmiActionAsync(model, biosVer, ct);
			if (smiAction == SmiAction.None)
			{
				log.Info($"The model {model} is not throttled or blocked with bios version: {biosVer}.");
				return new DatatypeCollectionRestrictions();
			}
			return new DatatypeCollectionRestrictions(
				cps,
				log,
				smiAction,
				model);
		}
		catch (System.Exception x)
		{
			log.Error($"Creating an instance of {nameof(DatatypeCollectionRestrictions)}: {x}").Debug(x);
			return new DatatypeCollectionRestrictions();
		}
	}

	private DatatypeCollectionRestrictions()
	{
		// Both properties share one empty read-only list; this is safe because they are only ever
		// replaced, never mutated.
		ThrottledDatatypes = BlockedDatatypes = new ReadOnlyCollection<DatatypeId>([]);
	}

	/// <summary>
	/// Chains to the parameterless constructor first, so every early return leaves both lists empty
	/// rather than null.
	/// </summary>
	private DatatypeCollectionRestrictions(
		ICommonPlatformServices cps,
		IDtpLog log,
		SmiAction action,
		string model)
		: this()
	{
		if (cps is null)
		{
			log.Warning("Invalid Common Platform Services instance, skipping restrictions setup. " +
				"No restriction on datatypes will be applied on model " + model);
			return;
		}
		var supportedInterfaces = cps.GetSupportedInterfaces();
		var ecIoSupported = supportedInterfaces.Contains(SupportedDataRetrievalInterface.ECIO);
		var ecMmIoSupported = supportedInterfaces.Contains(SupportedDataRetrievalInterface.ECMMIO);
		// Support for either EC access method overrides the data manager's verdict, and no
		// datatype is restricted.
		if (ecIoSupported || ecMmIoSupported)
		{
			string StrOut = ecIoSupported ? "EC IO" : "";
			// With both supported the text reads "EC IO and EC MM IO"; with only the memory-mapped
			// one it reads "EC MMIO".
			if (ecMmIoSupported) StrOut += ecIoSupported ? " and EC MM IO" : "EC MMIO";
			log.Warning($"This machine does support {StrOut} even though the model {model} was listed " +
			$"in throttle list. No restriction on datatypes will be applied.");
			return;
		}
		SetupRestrictions(log, action);

		void SetupRestrictions(IDtpLog log, SmiAction action)
		{
			// These three ids appear in both the throttle list and the block list, so they are
			// resolved once.
			var batteryDynamicData = new BatteryDynamicData().Metadata.DatatypeId;
			// FanData, CableInfo, ChargerStaticInfo and EpsaLog are not among the datatypes of this build;
			// they are found by name, as the other audit lists find them, and are null until they are.
			var fanData = DatatypeMetadataVault.Collection.GetDatatypeId("FanData");
			var thermalInfo = new ThermalInfo().Metadata.DatatypeId;
			switch (action)
			{
				// None is normally filtered out by CreateAsync already; returning here leaves both
				// lists empty.
				case SmiAction.None:
					return;
				// Throttle and Block each fill only their own list, so a datatype is never both
				// throttled and blocked.
				case SmiAction.Throttle:
					ThrottledDatatypes = new List<DatatypeId>()
					{
						batteryDynamicData,
						fanData,
						thermalInfo,
					}.AsReadOnly();
					LogDatatypes(log, "Throttled", ThrottledDatatypes);
					break;
				case SmiAction.Block:
					BlockedDatatypes = new List<DatatypeId>()
					{
						new BatteryAnalyticsData().Metadata.DatatypeId,
						batteryDynamicData,
						new BatteryStaticData().Metadata.DatatypeId,
						new BiosLedBiosLog().Metadata.DatatypeId,
						DatatypeMetadataVault.Collection.GetDatatypeId("CableInfo"),
						new ChargerDynamicInfo().Metadata.DatatypeId,
						DatatypeMetadataVault.Collection.GetDatatypeId("ChargerStaticInfo"),
						DatatypeMetadataVault.Collection.GetDatatypeId("EpsaLog"),
						fanData,
						new PowerBiosLog().Metadata.DatatypeId,
						new ProgressBiosLog().Metadata.DatatypeId,
						new ThermalBiosLog().Metadata.DatatypeId,
						thermalInfo,
					}.AsReadOnly();
					LogDatatypes(log, "Blocked", BlockedDatatypes);
					break;
				// Unknown actions are logged and leave both lists empty, so collection continues
				// unrestricted.
				default:
					log.Info($"Unexpected SmiAction: {action}");
					break;
			}
		}

		void LogDatatypes(IDtpLog v, string prefix, IEnumerable<DatatypeId> ids)
		{
			// Builds the plural label only for more than one id, for example "Throttled
			// datatypes:" for three ids.
			var msg = prefix + $" datatype{(ids.Count() > 1 ? "s" : string.Empty)}:";
			foreach (var datatypeId in ids)
			{
				msg += $" [{DatatypeNameResolver.GetNameAndId(datatypeId)}]";
			}
			v.Verbose(msg);
		}
	}
	/// <summary>
	/// Is the datatype throttled.
	/// </summary>
	/// <param name="datatypeId">The datatype Id.</param>
	/// <returns>True when throttled.</returns>
	public bool IsThrottled(DatatypeId datatypeId) { return ThrottledDatatypes.Contains(datatypeId); }
	/// <summary>
	/// Is the datatype blocked.
	/// </summary>
	/// <param name="datatypeId">The datatype Id.</param>
	/// <returns>True when blocked.</returns>
	public bool IsBlocked(DatatypeId datatypeId) { return BlockedDatatypes.Contains(datatypeId); }
	/// <summary>
	/// Is the datatype throttled or blocked.
	/// </summary>
	/// <param name="datatypeId">The datatype Id.</param>
	/// <returns>True when the Datatype is restricted.</returns>
	public bool IsRestricted(DatatypeId datatypeId) { return IsThrottled(datatypeId) || IsBlocked(datatypeId); }
	/// <summary>
	/// Gets all restricted datatypes.
	/// </summary>
	/// <returns>The Datatypes that will not be scheduled.</returns>
	public IEnumerable<DatatypeId> GetRestrictedDatatypes()
	{
		// Concatenates the two lists; because Throttle and Block are exclusive, one of them is
		// always empty and no duplicates arise.
		return [.. ThrottledDatatypes, .. BlockedDatatypes];
	}
}
