using Torritix.TechHub.Common;

namespace Torritix.TechHub.Common.PluginInterfaces.Transmission
{
	/// <summary>
    /// Interface type that Data Transmitters will implement to transmit data
    /// </summary>
	public interface ITransmitter
	{
		/// <summary>
		/// Tell DTP what this transmitter will support for transmitting data
		/// </summary>
		Transmitter TransmitterSupport { get; }

		/// <summary>
		/// Perform various initializations so that the transmitter is ready to transmit.
		/// </summary>
		/// <param name="envelope">A description of the system</param>
		/// <param name="networkSettings">Network settings</param>
		void Initialize(SystemEnvelope envelope, NetworkSettings networkSettings);

		/// <summary>
		/// Transmits the data contained in the given dataunit(s). DataUnit cantains the list of data like UsageData, AlertData, ErrorData, Blobdata.
		/// Which will be transmited`
		/// </summary>
		/// <param name="dataUnit">Param used for transmit AggregateDataRecords</param>
		/// <returns>Result of the transmit attempt.</returns>
		Task<ITransmissionResultAction> TransmitDataAsync(TransmissionDataUnit<TransmissionData> dataUnit, CancellationToken ct);
		/// <summary>
		/// Transmits the data contained in the given dataunit(s). DataUnit cantains the list of data like Telemetry data or DeviceSummary data.
		/// Which will be transmited`
		/// </summary>
		/// <param name="dataUnit">Param used for transmit AggregateDataRecords</param>
		/// <returns>Result of the transmit attempt.</returns>
		Task<ITransmissionResultAction> TransmitDataAsync(TransmissionDataUnit<AggregateTransmissionData> dataUnit, CancellationToken ct) =>
			throw new NotSupportedException();
	}
}
