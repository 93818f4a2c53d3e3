using System.Diagnostics;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf.WellKnownTypes;
using FreefallSensorStatus = Torritix.TechHub.Datatypes.FreefallSensorStatus;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;
using TimeSpan = System.TimeSpan;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// Plugin implementation for <see cref="FreefallIncidentAlertParameters"/>.
	/// </summary>
	[DtpPlugin(
		id: Id,
		name: Name,
		description: Description)]
	// ReSharper disable once InconsistentNaming, UnusedType.Global
	public class FreefallIncidentAlerter : BaseAlerterPlugin
	{
		/// <summary>
		/// Id of this plugin (GUID).
		/// </summary>
		private const string Id = "{81f39170-3185-4eb7-8fe3-96d509620fca}";

		/// <summary>
		/// Name identifier of this plugin.
		/// </summary>
		private const string Name = "Freefall Incident Alerter Plugin";

		/// <summary>
		/// Plugin identifier, to be used in logs.
		/// </summary>
		private const string LogId = "FallIncAlerter";

		/// <summary>
		/// Description of the plugin.
		/// </summary>
		private const string Description = "Compute Freefall Incident Alerts";

		/// <summary> 
		/// Gravity, also known as g-force, in m/s2
		/// See https://physics.nist.gov/cgi-bin/cuu/Value?gn
		/// </summary>
		private const double Gravity = 9.80665;

		/// <summary>
		/// Amount of centimeters in a meter for computation purposes.
		/// </summary>
		private const int CentimetersInMeter = 100;

		/// <summary>
		/// Is configured with the sensor info, common to all readings.
		/// </summary>
		private FreefallSensorInfo? _sensorInfo;

		/// <summary>
		/// Time duration of a freefall incident triggering detection.
		/// </summary>
		private Duration? _durationBeforeFreefallDetected;

		/// <summary>
		/// Unique, anonymous id for all.
		/// </summary>
		private readonly ItemId _itemId = new("FreefallIncidentAlert");

		/// <summary>
		/// Sync focused on this.<see cref="_sensorInfo"/> and this.<see cref="_durationBeforeFreefallDetected"/>.
		/// </summary>
		private readonly object _constantFieldsSyncObject = new();

		/// <summary>
		/// Initializes a new instance of the <see cref="FreefallIncidentAlerter"/> class.
		/// </summary>
		/// <param name="agent">The Client Framework agent.</param>
		public FreefallIncidentAlerter(IAgent agent) : base(LogId)
		{
		}

		[AlertMethod]
		/// <summary>
		/// Freefall Incident Alert Method.
		/// Compute alert from the analytics sample messages receipt by the subscriber, for the
		/// <see cref="FreefallIncidentAlertParameters"/> arguments.
		/// Check the readings provided by the <see cref="FreefallSensorReading"/> analytics.
		/// See the <see cref="FreefallSensorReading"/> datatype for meaning of the possible
		/// <see cref="FreefallSensorStatus"/>.
		/// Note that the <see cref="FreefallSensorInfo"/> datatype is used for constant information.
		/// </summary>
		/// <param name="itemId">
		/// The Identifier of the Alert instance.
		/// </param>
		/// <param name="parameters">
		/// Parameters of the Alerters must be inherited from the <see cref="FreefallIncidentAlertParameters"/> class.
		/// </param>
		/// <param name="dependencies">
		/// The dependencies of the Alert.
		/// List must at least contains one <see cref="FreefallSensorInfo"/> and one <see cref="FreefallSensorReading"/>.
		/// </param>
		/// <param name="ct">
		/// Cancellation Token: always the last parameter.  For platform internal use only.
		/// Populated from the Plugin's CancellationTokenSource, to give notice that the plugin is
		/// exiting.  If you aren't going to do anything special, you can omit this from your
		/// parameter list.  Not all Plugin types supports this feature.
		/// </param>
		/// <returns>
		/// The data type of the Analytics, <see cref="FreefallIncidentAlert"/>, and its heuristics.
		/// </returns>
		// ReSharper disable once UnusedMember.Local
		// ReSharper disable once InconsistentNaming
		private List<AlertDatatypeItem<FreefallIncidentAlert>>? CheckFreefallIncidentAlert(
			ItemId itemId,
			FreefallIncidentAlertParameters parameters,
			FreefallIncidentAlertDependencies dependencies,
			CancellationToken ct)
		{
			// Check inbound data
			if (itemId is { IsSpecific: true } && itemId != _itemId)
			{
				throw new ArgumentOutOfRangeException($"Expecting \"{_itemId}\" as the Item identifier if specified");
			}

			// Counting the readings here enumerates the sequence once; the index of the last
			// reading is compared against the sorted enumeration below, so both must see the same
			// count of readings.
			var indexOfLastReading = dependencies.Readings.Count() - 1;
			if (indexOfLastReading < 0)
			{
				throw new InsufficientAnalyticsDependenciesException("Lack of FreefallSensorReading data");
			}

			// A null SensorInfo passes this check, since the comparison with null is false, and
			// then fails on the Where call below.
			if (dependencies.SensorInfo?.Count() <= 0)
			{
				throw new InsufficientAnalyticsDependenciesException("Lack of FreefallSensorInfo data");
			}

			// Only entries whose configured duration, threshold and output data rate are all
			// positive are kept, so the latest usable entry can be older than the last one
			// received.
			var firstSensorInfoOfEachHost = dependencies.SensorInfo.Where(x => x.Data is
				{ ConfiguredDurationInMillisecond: > 0, ThresholdInMilligravity: > 0, AccelerometerOutputDataRateInHertz: > 0 });

			// This blocker exist for backward compatibility purposes where the meta.sensor Info is
			// published at plugin startup but NOT on update routine.
			// As a result, it may be missing should there be any changes to its topic.
			void UpdateConstantFields(FreefallSensorInfo sensorInfo)
			{
				// The first accepted sensor info wins for the lifetime of the plugin; later calls
				// with different configuration do not replace it.
				lock (_constantFieldsSyncObject)
				{
					if (_sensorInfo is not null)
					{
						return;
					}

					_sensorInfo = sensorInfo;
					// The detection delay is 70 ms plus the configured duration, for example 70 +
					// 100 = 170 ms when the sensor is configured with 100 ms.
					_durationBeforeFreefallDetected =
						TimeSpan.FromMilliseconds(70 + (_sensorInfo.ConfiguredDurationInMillisecond ?? 0))
							.ToDuration();
				}
			}

			// To clean up, update before any unexpected return statement.
			AlertDatatypeItem<FreefallIncidentAlert> CreateFreefallIncidentAlert(FreefallInfo info)
			{
				// The finally block resets the shared info even if building the alert throws, so
				// the next reading always starts from an empty event.
				try
				{
					_log.Debug($"Creating {nameof(FreefallIncidentAlert)} from readings {info}");

					var alert = new FreefallIncidentAlert
					{
						SensorInfo = _sensorInfo,
						Start = (info.Start.Timestamp - _durationBeforeFreefallDetected),
						End = info.End?.Timestamp ?? info.LastOngoing?.Timestamp ?? info.Start.Timestamp,
						HeightInCentimeters = TravelledDistance(_durationBeforeFreefallDetected + info.Duration)
					};

					// Rank 0.25: unknown start
					// Rank 0.75: unknown end (ongoing)
					// Rank 1: normal (started and ongoing)
					var rank = info.End is not null ? 1.0 : info.LastOngoing is not null ? 0.75 : 0.25;

					// The rank is 1.0 when an end reading was seen, 0.75 when only ongoing
					// readings followed the start, and 0.25 for a start alone.
					return new AlertDatatypeItem<FreefallIncidentAlert>(alert, _itemId, DateTimeOffset.UtcNow, rank);
				}
				finally
				{
					// Clean up readings
					info.Reset();
				}
			}

			// Throw when no sensor info is available
			var latestUpToDateSensorInfo = firstSensorInfoOfEachHost.LastOrDefault()?.Data;
			// Reached when every sensor info entry has a zero or missing configured duration,
			// threshold or data rate.
			if (latestUpToDateSensorInfo is null)
			{
				throw new InsufficientAnalyticsDependenciesException("Invalid FreefallSensorInfo data.");
			}

			// This must run before any alert is created, because the alert start time and height
			// both use the detection delay set here.
			UpdateConstantFields(latestUpToDateSensorInfo);

			// We send alert(s) for each reading event as soon as possible, as such we can have multiple alerts from one subscriptions event.
			// We also want to publish the alerts in the correct order, so we don't want them concurrently
			var resultingAlerts = new List<AlertDatatypeItem<FreefallIncidentAlert>>();

			// Sorting by timestamp keeps the alerts in event order even when samples arrive out of
			// order.
			var chronologicalReadings = dependencies.Readings.Select(sample => sample.Data)
				.OrderBy(reading => reading.Timestamp);

			var info = new FreefallInfo();

			foreach (var (reading, index) in chronologicalReadings.WithIndex())
			{
				_log.Debug($"Processing sensor reading {index}: {reading.Status} {reading.Duration}");

				// Do not start with an ongoing status, we don't want to discard additional knowledge
				if (!info.Started && reading.Status != FreefallSensorStatus.Started)
				{
					// Readings before the first start, or after an end, are dropped until a new
					// start arrives.
					_log.Error($"Discarding sensor reading with status {reading.Status}");
					continue;
				}

				// On the end of a freefall incident, check/alert for a complete, and cleanup.
				if (reading.Status == FreefallSensorStatus.Ended)
				{
					info.End = reading;
					// An end always closes the current event and produces a full-confidence alert;
					// it is not checked against the last index because the event is already
					// complete.
					resultingAlerts.Add(CreateFreefallIncidentAlert(info));
					continue;
				}

				// Status: start

				// Already have a start, create as is, this is adjacent readings with broken end/start
				if (reading.Status == FreefallSensorStatus.Started)
				{
					if (info.Started)
					{
						// A second start without an end in between closes the previous event as an
						// incomplete alert before the new one begins.
						resultingAlerts.Add(CreateFreefallIncidentAlert(info));
					}

					info.Start = reading;
				}

				// Status: ongoing
				else
				{
					info.LastOngoing = reading;
				}

				// Incomplete freefall incident alert, but should alert nonetheless.
				if (index == indexOfLastReading)
				{
					// An event still open at the last reading is reported now rather than carried
					// to the next call, since the event state is local to this call.
					resultingAlerts.Add(CreateFreefallIncidentAlert(info));
				}
			}

			// Magic distance formulae to apply for estimating the potential fall.
			// !Disclaimer: adopted from innovation team, may not be accurate!
			uint TravelledDistance(Duration duration)
			{
				// Distance is half of g times t squared in centimeters; for 0.2 s this gives 100 ×
				// 0.04 × 9.80665 × 0.5 ≈ 19.6, rounded to 20 cm.
				var dist = Math.Round(CentimetersInMeter * Math.Pow(duration.ToTimeSpan().TotalSeconds, 2) * Gravity *
				                      0.5);

				// Distance during the incident cannot be zero or less. Minimum must be 1 cm.
				return dist > 1.0 ? (uint) dist : 1;
			}

			// Null rather than an empty list is returned when no reading produced an alert.
			return resultingAlerts.Any()
				? resultingAlerts
				: null;
		}

		/// <summary>
		/// Alert dependencies.
		/// </summary>
		/// <param name="Readings">
		/// All sensor readings.
		/// </param>
		/// <param name="SensorInfo">
		/// Sensor information.
		/// </param>
		[AlertDependencies]
		private record FreefallIncidentAlertDependencies(
			IEnumerable<CollectionSample<FreefallSensorReading>> Readings,
			IEnumerable<CollectionSample<FreefallSensorInfo>> SensorInfo);

		/// <summary>
		/// Information regarding a single freefall event.
		/// </summary>
		[DebuggerDisplay("Start = {Start}, LastOngoing = {LastOngoing}, End = {End}")]
		private class FreefallInfo
		{
			/// <summary>
			/// The first reading that defines the start of the freefall.
			/// </summary>
			internal FreefallSensorReading? Start { get; set; }

			/// <summary>
			/// True if the freefall event has started.
			/// </summary>
			internal bool Started => Start is not null;

			/// <summary>
			/// Last ongoing update of the freefall, if it matches the end, it's a one reading event.
			/// </summary>
			internal FreefallSensorReading? LastOngoing { get; set; }

			/// <summary>
			/// Last reading of the freefall, indicating the end.
			/// </summary>
			internal FreefallSensorReading? End { get; set; }

			/// <summary>
			/// Duration of the entire freefall.
			/// </summary>
			internal Duration Duration => End != null
				? End.Duration
				: LastOngoing?.Duration?.ToTimeSpan() > TimeSpan.Zero
					? LastOngoing.Duration
					// Minimum duration of a freefall event must be greater than zero
					: new Duration { Nanos = 1 };

			/// <summary>
			/// Returns this.<see cref="Duration"/> as a <see cref="TimeSpan"/>.
			/// </summary>
			internal TimeSpan DurationAsTimeSpan => Duration.ToTimeSpan();

			/// <summary>
			/// Clean up all information.
			/// </summary>
			internal void Reset() => Start = LastOngoing = End = null;
		}
	}
}
