using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Newtonsoft.Json;

namespace Torritix.TechHub.Common;

/// <summary>
/// Container class to uniquely identify transient TransmissionData format
/// when restoring from the persistent data store.
/// </summary>
public abstract class TransmissionDataUnit {
	/// <summary>
	/// Identifies the stored transmission it wraps.
	/// </summary>
	public TransmissionId Id { get; init; }
	/// <summary>
	/// Gets the time at which the transmission data unit was created.
	/// </summary>
	public DateTimeOffset CreationTime { get; init; }
	/// <summary>
	/// Gets the transmission data.
	/// </summary>
	public virtual BaseTransmissionData Data { get; init; }

	/// <summary>
	/// A plain public field rather than a property, so every unit starts out at 3.0.0.
	/// </summary>
	public Version FormatVersion = new(3, 0, 0);

	/// <summary>
	/// Initializes a new instance of the <see cref="TransmissionDataUnit"/> class.
	/// </summary>
	/// <param name="data"> The transmission data. </param>
	/// <param name="id"> The transmission id. </param>
	/// <param name="creationTime"> The creation time of the transmission. </param>
	protected TransmissionDataUnit(BaseTransmissionData data, TransmissionId id, DateTimeOffset creationTime) {
		Data = data;
		Id = id;
		CreationTime = creationTime;
	}

	/// <summary>
	/// Creates a new instance of the <see cref="TransmissionDataUnit"/> class from the given <see cref="BaseTransmissionData"/>.
	/// </summary>
	/// <param name="data"> The transmission data. </param>
	/// <param name="id"> The transmission id. </param>
	/// <param name="creationTime"> The creation time of the transmission. </param>
	/// <returns> An instance of <see cref="TransmissionDataUnit"/>. </returns>
	/// <exception cref="ArgumentNullException"> data is null. </exception>
	/// <exception cref="InvalidOperationException"> Unable to formulate the Transmission Data Unit. </exception>
	public static TransmissionDataUnit Create(BaseTransmissionData data, TransmissionId id, DateTimeOffset creationTime) {
		ArgumentNullException.ThrowIfNull(data);
		var dataType = data.GetType();
		// The runtime type of the data closes the generic type, so a subclass of the declared type
		// gets its own wrapper, such as TransmissionDataUnit<AggregateTransmissionData>.
		return Activator.CreateInstance(typeof(TransmissionDataUnit<>).MakeGenericType(dataType), data, id, creationTime) as TransmissionDataUnit
			?? throw new InvalidOperationException("Failed to create TransmissionDataUnitV2 instance.");
	}
}

/// <summary>
/// The typed wrapper is stored through the base property, so both views always return the same
/// object.
/// </summary>
public class TransmissionDataUnit<TData>(TData data, TransmissionId id, DateTimeOffset creationTime) : TransmissionDataUnit(data, id, creationTime) where TData : BaseTransmissionData {
	public new TData Data { get => (TData)base.Data; init => base.Data = value; }

	/// <summary>
	/// The single transmissions of an aggregate, each under a new id, at the aggregate's creation time.
	/// </summary>
	public static IReadOnlyList<TransmissionDataUnit<TransmissionData>> SplitAggregate(TransmissionDataUnit<AggregateTransmissionData> aggregate) =>
		aggregate.Data.TransmissionUnits.OfType<TransmissionData>()
			.Select(unit => new TransmissionDataUnit<TransmissionData>(unit, TransmissionId.New(), aggregate.CreationTime))
			.ToList();
}
