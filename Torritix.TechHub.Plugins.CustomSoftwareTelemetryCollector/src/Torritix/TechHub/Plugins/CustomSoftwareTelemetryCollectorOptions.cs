using System;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// Constructor arguments for <see cref="CustomSoftwareTelemetryCollector"/>.
	/// </summary>
	public class CustomSoftwareTelemetryCollectorOptions
	{
		/// <summary>
		/// The default maximum buffer size. The default value is <inheritdoc cref="DefaultMaxBufferSize"/>.
		/// </summary>
		public const int DefaultMaxBufferSize = 32000;

		/// <summary>
		/// The default throttling threshold, that is, the maximum number of entries allowed per minute.
		/// The default value is <inheritdoc cref="DefaultRequestPerMinuteThrottlingThreshold"/>.
		/// </summary>
		public const int DefaultRequestPerMinuteThrottlingThreshold = 3000;

		/// <summary>
		/// The default decay factor.  Loosely speaking, a decay factor of <c>0.5f</c> means a half life of 1 minute;
		/// that is to say that a continuous spamming of events at the rate of 1 event per minute will consume no more
		/// than 50 percent of the throttling threshold.  The default value is <inheritdoc cref="DefaultRequestPerMinuteDecayFactor"/>.
		/// </summary>
		public const float DefaultRequestPerMinuteDecayFactor = 0.3f;

		/// <summary>
		/// The default data change event debounce timespan.  The default value is <inheritdoc cref="DefaultDataChangedEventDebounceTimespan"/>.
		/// </summary>
		public static readonly TimeSpan DefaultDataChangedEventDebounceTimespan = TimeSpan.FromSeconds(10d);

		/// <summary>
		/// The default data change event hard raise timespan.  The default value is <inheritdoc cref="DefaultDataChangedEventHardRaiseTimespan"/>.
		/// </summary>
		public static readonly TimeSpan DefaultDataChangedEventHardRaiseTimespan = TimeSpan.FromSeconds(60d);

		/// <summary>
		/// Default parameters.
		/// </summary>
		public static readonly CustomSoftwareTelemetryCollectorOptions Defaults = new CustomSoftwareTelemetryCollectorOptions();

		/// <summary>
		/// The maximum buffer size.
		/// </summary>
		public int MaxBufferSize { get; }

		/// <summary>
		/// The maximum number of entries allowed per minute.
		/// </summary>
		public int RequestPerMinuteThrottlingThreshold { get; }

		/// <summary>
		/// Loosely speaking, a decay factor of <c>0.5f</c> means a half life of 1 minute;
		/// that is to say that a continuous spamming of events at the rate of 1 event per minute will consume no more
		/// than 50 percent of the throttling threshold.
		/// </summary>
		public float RequestPerMinuteDecayFactor { get; }

		/// <summary>
		/// The amount of time to wait before raising the <see cref="ICustomSoftwareTelemetryCollectorHandler.DatatypeValueChanged"/> event after a new timestamps has been
		/// marked dirty. If this value is <see cref="TimeSpan.Zero"/>, then the event will be raised immediately.
		/// </summary>
		public TimeSpan DataChangedEventDebounceTimespan { get; }

		/// <summary>
		/// The maximum amount of time to wait before hard-raising the <see cref="ICustomSoftwareTelemetryCollectorHandler.DatatypeValueChanged"/> event after a new entry.
		/// </summary>
		public TimeSpan DataChangedEventHardRaiseTimespan { get; }

		/// <summary>
		/// Reset constructor.
		/// </summary>
		/// <param name="maxBufferSize">
		/// Maximum buffer size. <see cref="DefaultMaxBufferSize"/> will be used if not specified.
		/// </param>
		/// <param name="requestPerMinuteThrottlingThreshold">
		/// <inheritdoc cref="RequestPerMinuteThrottlingThreshold"/> If not specified, <see cref="DefaultRequestPerMinuteThrottlingThreshold"/> will be used.
		/// </param>
		/// <param name="requestPerMinuteDecayFactor">
		/// <inheritdoc cref="RequestPerMinuteDecayFactor"/> If not specified, <see cref="DefaultRequestPerMinuteDecayFactor"/> will be used.
		/// </param>
		/// <param name="dataChangedEventDebounceTimespan">
		/// <inheritdoc cref="DataChangedEventDebounceTimespan"/> If not specified, <see cref="DefaultDataChangedEventDebounceTimespan"/> will be used.
		/// </param>
		/// <param name="dataChangedEventHardRaiseTimespan">
		/// <inheritdoc cref="DataChangedEventHardRaiseTimespan"/> If not specified, <see cref="DefaultDataChangedEventHardRaiseTimespan"/> will be used.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">One of the parameters was out of allowed range.</exception>
		public CustomSoftwareTelemetryCollectorOptions(int? maxBufferSize=null,
											int? requestPerMinuteThrottlingThreshold=null,
											float? requestPerMinuteDecayFactor=null,
											TimeSpan? dataChangedEventDebounceTimespan = null,
											TimeSpan? dataChangedEventHardRaiseTimespan = null)
		{
			// Defaults are filled in before any range check, so a null argument is never rejected
			// and always takes the matching Default constant. After these five lines none of the
			// nullables is null.
			maxBufferSize ??= DefaultMaxBufferSize;
			requestPerMinuteThrottlingThreshold ??= DefaultRequestPerMinuteThrottlingThreshold;
			requestPerMinuteDecayFactor ??= DefaultRequestPerMinuteDecayFactor;
			// Both timespans fall back to their static readonly defaults of 10 and 60 seconds.
			// Those are fields rather than constants because TimeSpan cannot be const, which is
			// also why the parameters are nullable and not given default values.
			dataChangedEventDebounceTimespan ??= DefaultDataChangedEventDebounceTimespan;
			dataChangedEventHardRaiseTimespan ??= DefaultDataChangedEventHardRaiseTimespan;

			// The check is strictly less than zero, so zero is accepted here. These comparisons
			// are lifted nullable comparisons, but each operand already holds a value at this
			// point.
			if (maxBufferSize < 0)
			{
				// The exception names the parameter through nameof, so callers see which argument
				// was out of range.
				throw new ArgumentOutOfRangeException(nameof(maxBufferSize), $"Please provide a positive value for the required parameter.");
			}

			// A threshold of zero passes this check. This is the per-minute entry limit that the
			// decay factor is measured against.
			if (requestPerMinuteThrottlingThreshold < 0)
			{
				// This throw happens before any property is assigned, so a failed construction
				// never yields a partly set instance.
				throw new ArgumentOutOfRangeException(nameof(requestPerMinuteThrottlingThreshold), $"Please provide a positive value for the required parameter.");
			}

			// A negative decay factor is rejected. Any non-negative value passes, including values
			// above one.
			if (requestPerMinuteDecayFactor < 0)
			{
				// Because all checks run before the assignments below, the instance is immutable
				// once built, and Defaults can be shared.
				throw new ArgumentOutOfRangeException(nameof(requestPerMinuteDecayFactor), $"Please provide a positive value for the required parameter.");
			}

			// Every nullable was assigned above, so none of these .Value reads can throw
			// InvalidOperationException.
			this.MaxBufferSize = maxBufferSize.Value;
			this.RequestPerMinuteThrottlingThreshold = requestPerMinuteThrottlingThreshold.Value;
			this.RequestPerMinuteDecayFactor = requestPerMinuteDecayFactor.Value;
			// The two timespans are stored without any range check. A debounce of TimeSpan.Zero
			// means the change event is raised immediately.
			this.DataChangedEventDebounceTimespan = dataChangedEventDebounceTimespan.Value;
			this.DataChangedEventHardRaiseTimespan = dataChangedEventHardRaiseTimespan.Value;
		}
	}
}
