using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Common;

/// <summary>
/// Transmission Data for Metadata for SDK 3.0(and above) and AIA (3.11 and above).
/// </summary>
public class AggregateTransmissionData : BaseTransmissionData
{
	/// <summary>
	/// Gets transmission units.
	/// </summary>
	public IEnumerable<BaseTransmissionData> TransmissionUnits { get; private init; }

	/// <summary>
	/// Initializes a new instance of the <see cref="AggregateTransmissionData"/> class.
	/// </summary>
	/// <param name="clientInfo"> The client information. </param>
	/// <param name="configuration"> The transmission configuration. </param>
	/// <param name="transmissionUnits"> The transmission units. </param>
	public AggregateTransmissionData(ClientInformation clientInfo, BaseTransmissionConfiguration configuration,
		IEnumerable<BaseTransmissionData> transmissionUnits)
		: this(clientInfo, configuration, transmissionUnits, null) { }

	/// <summary>
	/// Initializes a new instance of the <see cref="AggregateTransmissionData"/> class.
	/// </summary>
	/// <param name="clientInfo"> The client information. </param>
	/// <param name="configuration"> The transmission configuration. </param>
	/// <param name="transmissionUnits"> The transmission units. </param>
	/// <param name="customPayloadMetadata"> The custom payload metadata. </param>
	/// <exception cref="ArgumentException"> At least one transmission unit must be provided. </exception>
	public AggregateTransmissionData(ClientInformation clientInfo, BaseTransmissionConfiguration configuration,
		IEnumerable<BaseTransmissionData> transmissionUnits, Dictionary<string, string> customPayloadMetadata)
		: base(clientInfo, configuration, customPayloadMetadata)
	{
		// An empty aggregate is rejected; a null or empty sequence throws an ArgumentException.
		if (transmissionUnits == null || !transmissionUnits.Any()) {
			throw new ArgumentException("At least one transmission unit must be provided", nameof(transmissionUnits));
		}
		// The sequence is kept as given and is not copied, so a lazy sequence is enumerated again
		// on each use.
		TransmissionUnits = transmissionUnits;
	}

	/// <inheritdoc/>
	public override IReadOnlyCollection<string> GetCachedFiles() => TransmissionUnits.SelectMany(x => x.GetCachedFiles()).Union(base.GetCachedFiles()).Distinct().ToList();
}
