using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace Torritix.TechHub.Common;

/// <summary>
/// Transmission Data for Metadata for SDK 3.0(and above) and AIA (3.11 and above).
/// </summary>
[Serializable]
public class TransmissionData : BaseTransmissionData
{
	/// <summary>
	/// Gets transmission configuration.
	/// </summary>
	public override TransmissionConfiguration Configuration => (TransmissionConfiguration)base.Configuration;

	/// <summary>
	/// Gets payload units.
	/// </summary>
	public IEnumerable<PayloadUnit> PayloadUnits { get; private init; }

	/// <summary>
	/// Gets custom application metadata.
	/// </summary>
	public Dictionary<string, string> CustomApplicationMetadata { get; private init; }

	/// <summary>
	/// Gets or sets the id the workflow manager gives this transmission.
	/// </summary>
	public TransmissionId Id { get; set; }

	/// <summary>
	/// Gets or sets the date this transmission's data was created for.
	/// </summary>
	public DateTimeOffset CreationTime { get; set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="TransmissionData"/> class.
	/// </summary>
	/// <param name="clientInfo"> The client information. </param>
	/// <param name="configuration"> The transmission configuration. </param>
	/// <param name="payloadUnits"> The payload units. </param>
	/// <param name="customPayloadMetadata"> The custom payload metadata. </param>
	/// <param name="customApplicationMetadata"> The custom application metadata. </param>
	/// <exception cref="InvalidOperationException"> payloadUnits must not be null. </exception>
	[JsonConstructor]
	public TransmissionData(ClientInformation clientInfo, TransmissionConfiguration configuration,
		IEnumerable<PayloadUnit> payloadUnits, Dictionary<string, string> customPayloadMetadata, Dictionary<string, string> customApplicationMetadata)
		: base(clientInfo, ComputedConfiguration(configuration, payloadUnits), customPayloadMetadata) {
		// Every unit must carry a status; the first unit without one fails the whole construction,
		// before any copy is made.
		var nullStatusPayload = payloadUnits.FirstOrDefault(x => x.Status == null);
		if(nullStatusPayload != null) {
			throw new InvalidOperationException($"{nameof(PayloadUnit)} for {nullStatusPayload.DatatypeId} must not be null");
		}

		// Units are rebuilt rather than kept, so later changes to the caller's sequence or units
		// never reach this transmission.
		var payloadUnitCopy = new List<PayloadUnit>();
		foreach(var payloadUnit in payloadUnits) {
			// The sending client's app id is always added to each unit, with duplicates removed;
			// for example, ids [a, b] from client b become [a, b].
			var clientAppIds = (payloadUnit.ClientAppIds ?? [])
				.Union([clientInfo.ClientAppId])
				.Distinct()
				.ToArray();
			// A unit with an Unknown classification takes the classification of the configuration
			// passed in, not the raised one the base holds.
			payloadUnitCopy.Add(new(
				payloadUnit.DatatypeId, payloadUnit.Content,
				payloadUnit.DataClassificationId != DataClassificationId.Unknown ? payloadUnit.DataClassificationId : configuration.DataClassificationId,
				clientAppIds) { Status = payloadUnit.Status });
		}
		// Materialized once so that later enumerations never re-run the copy.
		PayloadUnits = payloadUnitCopy.ToArray();
		
		// The metadata is copied so that the caller's dictionary is never aliased; null becomes an
		// empty dictionary.
		CustomApplicationMetadata = customApplicationMetadata != null
			? new Dictionary<string, string>(customApplicationMetadata)
			: [];

		// Overwrites any caller-supplied "ClientAppIds" entry with the distinct ids from all units
		// joined by commas, for example "a,b".
		CustomPayloadMetadata["ClientAppIds"] = string.Join(",", PayloadUnits.SelectMany(x => x.ClientAppIds).Distinct());
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TransmissionData"/> class.
	/// </summary>
	/// <param name="clientInfo"> The client information. </param>
	/// <param name="configuration"> The transmission configuration. </param>
	/// <param name="payloadUnits"> The payload units. </param>
	/// <exception cref="InvalidOperationException"> PayloadUnits must not be null. </exception>
	public TransmissionData(ClientInformation clientInfo, TransmissionConfiguration configuration, IEnumerable<PayloadUnit> payloadUnits)
		: this(clientInfo, configuration, payloadUnits, null, null) { }

	/// <summary>
	/// Initializes a new instance of the <see cref="TransmissionData"/> class.
	/// </summary>
	/// <param name="clientInfo"> The client information. </param>
	/// <param name="configuration"> The transmission configuration. </param>
	/// <param name="payloadUnits"> The payload units. </param>
	/// <param name="customPayloadMetadata"> The custom payload metadata. </param>
	/// <exception cref="InvalidOperationException"> PayloadUnits must not be null. </exception>
	public TransmissionData(ClientInformation clientInfo, TransmissionConfiguration configuration,
		IEnumerable<PayloadUnit> payloadUnits, Dictionary<string, string> customPayloadMetadata)
		: this(clientInfo, configuration, payloadUnits, customPayloadMetadata, null) { }

	/// <summary>
	/// Runs before the constructor body, so a null unit sequence gets here and returns the
	/// configuration unchanged, then fails in the body.
	/// </summary>
	private static TransmissionConfiguration ComputedConfiguration(TransmissionConfiguration configuration, IEnumerable<PayloadUnit> payloadUnits)
	{
		if (payloadUnits == null || !payloadUnits.Any()) {
			return configuration;
		}
		// The classification can only be raised, never lowered: for example, units at 1 and 3 with
		// a configuration at 2 give 3.
		var maxDataClassificationId = payloadUnits.Max(x => x.DataClassificationId);
		var dataClassificationId = maxDataClassificationId > configuration.DataClassificationId
			? maxDataClassificationId
			: configuration.DataClassificationId;
		// A new configuration is built, so the caller's instance is never changed.
		return new TransmissionConfiguration(configuration.SchemaId, configuration.SchemaVersion, dataClassificationId, configuration.Priority, configuration.Thumbprint);
	}
}
