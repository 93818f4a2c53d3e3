namespace Torritix.TechHub.Metadata.Interfaces
{
	using System;
	using Torritix.TechHub.Sdk.Metadata;
	using Google.Protobuf;
	using Newtonsoft.Json;
	using Torritix.TechHub.Sdk.Common;
	using System.Runtime.Serialization;
	using System.Text;

	/// <summary>
	/// Specifies how the data of a dependency is retrieved
	/// </summary>
	public enum RetrievalOptions {
		/// <summary>
		/// Historical data of a periodically collected datatype
		/// </summary>
		HistoricalPeriodic = 1,
		/// <summary>
		/// Historical data of a datatype that is not collected periodically
		/// </summary>
		HistoricalNonPeriodic = 2,
		/// <summary>
		/// The current data
		/// </summary>
		Current = 3,
		/// <summary>
		/// The data is subscribed to
		/// </summary>
		Subscribe = 4,
		/// <summary>
		/// The last N samples
		/// </summary>
		LastNSamples = 5,
		/// <summary>
		/// The data of the last N days
		/// </summary>
		LastNDays = 6,
		/// <summary>
		/// The last sample within the last N days
		/// </summary>
		LastSampleLastNDays = 7,
		/// <summary>
		/// Every sample collected within the time range of the run
		/// </summary>
		Dynamic = 8,
		/// <summary>
		/// Every record of a log datatype within the time range of the run
		/// </summary>
		ApplicationAndSystemLog = 9,
		/// <summary>
		/// The samples collected since the last run: those of the run's time range, the same as Dynamic
		/// </summary>
		Updated = Dynamic,
		/// <summary>
		/// The most recent sample of a log datatype: the same as Current
		/// </summary>
		MostRecentLog = Current,
		/// <summary>
		/// The samples of the run's time range that the data manager holds, read as the event log alerts read them
		/// </summary>
		FromCache = 10,
	}

	/// <summary>
	/// Provides rules and restrictions for retrieving data
	/// </summary>
	[Serializable]
	public record CollectionDependencyRule<TDatatype> : DependencyRulesBase
		where TDatatype : class, IMetadataProvider<CollectionDatatypeMetadata>, IMessage<TDatatype>, new() {
		/// <summary>
		/// Specifies the longest amount of time the dependency can go without a freshness update.
		/// </summary>
		public DependencyAge MaxAge { get; init; }
		/// <summary>
		/// Creates an instance of <see cref="CollectionDependencyRule{TDatatype}"/>.
		/// </summary>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		/// <param name="maxAge">The longest amount of time the dependency can go without a freshness update</param>
		/// <param name="sampleCount">Sample count used when retrieving data</param>
		public CollectionDependencyRule(RetrievalOptions retrievalOptions, DependencyAge maxAge, int sampleCount) : base(typeof(TDatatype), retrievalOptions, sampleCount) {
			// The two-argument overload passes DependencyAge.Auto, so converting MaxAge of those
			// rules to a TimeSpan throws.
			MaxAge = maxAge;
		}
		/// <summary>
		/// Creates an instance of <see cref="CollectionDependencyRule"/> with  <see cref="DependencyAge.Auto"/> for <see cref="DependencyAge"/>.
		/// </summary>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		/// <param name="sampleCount">Sample count used when retrieving data, depending on the retrieval option</param>
		public CollectionDependencyRule(RetrievalOptions retrievalOptions, int sampleCount): this(retrievalOptions, DependencyAge.Auto, sampleCount) { }
		/// <summary>
		/// Validates the dependency by ensuring that <see cref="RetrievalOptions.HistoricalPeriodic"/> is only used for <see cref="CollectionTrigger.Periodic"/> datatypes, and that the retrieval option is known
		/// </summary>
		public override void ValidateDependency() {
			// HistoricalPeriodic is a defined value, so it skips the enum check. Every other
			// defined option passes with no further check.
			if (this.RetrievalOptions == RetrievalOptions.HistoricalPeriodic) {
				ValidateHistoricalPeriodicDependency();
			}
			else if(!EnumValidator.IsValid(this.RetrievalOptions)) {
				throw new InvalidOperationException($"Unknown retrieval option {this.RetrievalOptions}"); 
			}
			void ValidateHistoricalPeriodicDependency() {
				// A throwaway message is built only to read its metadata, which relies on the
				// new() constraint on TDatatype.
				var dummyType = new TDatatype { };

				// Only Periodic passes. OnDemandOnly and EventBased datatypes fail, even though
				// EventBased ones may also run periodically.
				if (dummyType.Metadata.Trigger != CollectionTrigger.Periodic) {
					throw new InvalidOperationException($"Cannot perform periodic retrieval of non-periodic datatype");
				}
			}
		}
		/// <inheritdoc/>
		public override CollectionDependencyRule AsNonGeneric() => new CollectionDependencyRule(this.DatatypeType, this.RetrievalOptions, this.MaxAge, this.SampleCount);
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Field names written here must match the reads in the protected constructor. MaxAge
			// goes in as a boxed DependencyAge, unlike the enums, which are written as ints.
			base.GetObjectData(info, context);
			info.AddValue(nameof(MaxAge), MaxAge);
		}
		protected CollectionDependencyRule(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			// SerializationInfo.GetValue throws SerializationException when the MaxAge entry is
			// absent, so data holding only the base fields cannot be read as this type.
			MaxAge = (DependencyAge)info.GetValue(nameof(MaxAge), typeof(DependencyAge))!;
		}

	}
	/// <summary>
	/// Holds the datatype only as a Type, so it cannot build an instance to read metadata; validate
	/// the generic rule before converting. Record equality includes the runtime type, so a generic
	/// rule never equals its AsNonGeneric result.
	/// </summary>
	[Serializable]
	public record CollectionDependencyRule : DependencyRulesBase {
		/// <summary>
		/// Specifies the longest amount of time the dependency can go without a freshness update.
		/// </summary>
		public DependencyAge MaxAge { get; init; }
		/// <summary>
		/// Creates an instance of <see cref="CollectionDependencyRule"/>.
		/// </summary>
		/// <param name="datatypeType">The type of datatype</param>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		/// <param name="maxAge">The longest amount of time the dependency can go without a freshness update</param>
		/// <param name="sampleCount">Sample count used when retrieving data</param>
		public CollectionDependencyRule(Type datatypeType, RetrievalOptions retrievalOptions, DependencyAge maxAge, int sampleCount) : base(datatypeType, retrievalOptions, sampleCount) {
			MaxAge = maxAge;
		}
		/// <inheritdoc/>
		public override CollectionDependencyRule AsNonGeneric() => this;
		/// <summary>
		/// Always succeeds, as this is already the non-generic version.
		/// </summary>
		public override void ValidateDependency() { }
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue(nameof(MaxAge), MaxAge);
		}
		protected CollectionDependencyRule(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			MaxAge = (DependencyAge)info.GetValue(nameof(MaxAge), typeof(DependencyAge))!;
		}
	}
	/// <summary>
	/// Provides rules and restrictions for retrieving data
	/// </summary>
	[Serializable]
	public record AnalysisDependencyRule<TDatatype> : DependencyRulesBase
		where TDatatype : class, IMetadataProvider<AnalysisDatatypeMetadata>, IMessage<TDatatype>, new() {
		/// <summary>
		/// Analysis type is used when getting analysis as an alert for this analysis.
		/// </summary>
		public AnalysisType AnalysisType { get; init; }
		/// <summary>
		/// Provides metadata for an anlysis.
		/// </summary>
		/// <param name="analysisType">Analysis type is used when getting analysis as an alert for this analysis.</param>
		public AnalysisDependencyRule(AnalysisType analysisType) : this(analysisType, RetrievalOptions.LastSampleLastNDays, -1) { }
		/// <summary>
		/// Provides metadata for an anlysis.
		/// </summary>
		/// <param name="analysisType">Analysis type is used when getting analysis as an alert for this analysis.</param>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		/// <param name="sampleCount">Sample count used when retrieving data</param>
		public AnalysisDependencyRule(AnalysisType analysisType, RetrievalOptions retrievalOptions, int sampleCount) : base(typeof(TDatatype), retrievalOptions, sampleCount) {
			// The sample count is kept as given. With LastSampleLastNDays it is read back as
			// DaysRequested.
			this.AnalysisType = analysisType;
		}
		/// <summary>
		/// Validates the dependency by ensuring that <see cref="AnalysisType"/> is not <see cref="AnalysisType.Custom"/>, and that only
		/// <see cref="RetrievalOptions.LastSampleLastNDays"/> is used, which is supported for <see cref="AnalysisType.Daily"/> only.
		/// </summary>
		public override void ValidateDependency() {
			// Custom is rejected before the retrieval option is looked at, so it fails whatever
			// the option.
			if (this.AnalysisType == AnalysisType.Custom) {
				throw new InvalidOperationException($"{this.AnalysisType} is invalid for this dependency");
			}
			if (!EnumValidator.IsValid(this.RetrievalOptions)) {
				throw new InvalidOperationException($"Unknown analysis type {this.AnalysisType}");
			}
			else {
				// Only LastSampleLastNDays together with Daily passes. Weekly and Monthly raise
				// NotSupportedException, which does not derive from InvalidOperationException, so
				// a handler for the other failures misses it.
				switch (this.RetrievalOptions) {
					case RetrievalOptions.HistoricalPeriodic:
					case RetrievalOptions.HistoricalNonPeriodic:
					case RetrievalOptions.Current:
					case RetrievalOptions.Subscribe:
					case RetrievalOptions.LastNSamples:
					case RetrievalOptions.LastNDays:
						throw new InvalidOperationException($"Cannot retrieve an analysis by {this.RetrievalOptions}");
					case RetrievalOptions.LastSampleLastNDays:
						if (this.AnalysisType != AnalysisType.Daily) {
							throw new NotSupportedException($"{this.AnalysisType} retrieval is unsupported");
						}
						break;
					// A RetrievalOptions member added later without a case here lands in default
					// and throws.
					default:
						throw new InvalidOperationException($"The retrieval option {this.RetrievalOptions} is unknown");
				}
			}

		}
		/// <inheritdoc/>
		public override AnalysisDependencyRule AsNonGeneric() => new AnalysisDependencyRule(this.DatatypeType, this.AnalysisType, this.RetrievalOptions, this.SampleCount);
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// AnalysisType is written as an int and read back with GetInt32; keep both sides in
			// step.
			base.GetObjectData(info, context);
			info.AddValue(nameof(AnalysisType), (int)AnalysisType);
		}
		protected AnalysisDependencyRule(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			// The cast accepts any int, including values not defined in AnalysisType.
			AnalysisType = (AnalysisType)info.GetInt32(nameof(AnalysisType));
		}
	}

	/// <summary>
	/// Provides rules and restrictions for retrieving data
	/// </summary>
	[Serializable]
	public record AnalysisDependencyRule : DependencyRulesBase {
		/// <summary>
		/// Analysis type is used when getting analysis as an alert for this analysis.
		/// </summary>
		public AnalysisType AnalysisType { get; init; }
		/// <summary>
		/// Creates an instance of <see cref="AnalysisDependencyRule"/>.
		/// </summary>
		/// <param name="datatypeType"><see cref="Type"/> of the datatype</param>
		/// <param name="analysisType">Analysis type is used when getting analysis as an alert for this analysis.</param>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		public AnalysisDependencyRule(Type datatypeType, AnalysisType analysisType, RetrievalOptions retrievalOptions) : base(datatypeType, retrievalOptions, 1) {
			// This constructor always stores a count of 1.
			this.AnalysisType = analysisType;
		}
		internal AnalysisDependencyRule(Type datatypeType, AnalysisType analysisType, RetrievalOptions retrievalOptions, int sampleCount) : base(datatypeType, retrievalOptions, sampleCount) {
			this.AnalysisType = analysisType;
		}
		/// <inheritdoc/>
		public override AnalysisDependencyRule AsNonGeneric() => this;

		/// <summary>
		/// Always succeeds, as this is already the non-generic version of the datatype.
		/// </summary>
		public override void ValidateDependency() { }
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue(nameof(AnalysisType), (int)AnalysisType);
		}
		protected AnalysisDependencyRule(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			AnalysisType = (AnalysisType)info.GetInt32(nameof(AnalysisType));
		}
	}
	/// <summary>
	/// Base class for all <see cref="DependencyRulesBase"/>, and non-generic classes
	/// </summary>
	[Serializable]
	public abstract record DependencyRulesBase : ISerializable {
		/// <summary>
		/// Validates the dependency by checking most properties.  Sub-classes may also perform specific validation.
		/// </summary>
		/// <exception cref="InvalidOperationException"></exception>
		public abstract void ValidateDependency();
		/// <summary>
		/// Creates a non-generic version of the dependency
		/// </summary>
		public abstract object AsNonGeneric();
		/// <summary>
		/// Type of the datatype
		/// </summary>
		public Type DatatypeType { get; init; }
		/// <summary>
		/// The <see cref="RetrievalOptions"/> that dictates how to retrieve the data
		/// </summary>
		public RetrievalOptions RetrievalOptions { get; init; }
		/// <summary>
		/// Sample count used when retrieving data
		/// </summary>
		protected int SampleCount { get; init; } = -1;
		protected virtual bool PrintMembers(StringBuilder builder) {
			builder.Append(nameof(DatatypeType)).Append(" = ").Append(DatatypeType);
			builder.Append(", ").Append(nameof(RetrievalOptions)).Append(" = ").Append(RetrievalOptions);
			return true;
		}
		/// <param name="datatypeType">Type of the datatype</param>
		/// <param name="retrievalOptions">The <see cref="RetrievalOptions"/> that dictates how to retrieve the data</param>
		/// <param name="sampleCount">Sample count used when retrieving data</param>
		protected DependencyRulesBase(Type datatypeType, RetrievalOptions retrievalOptions, int sampleCount) {
			// Record equality compares every field, including the protected SampleCount. Two rules
			// that differ only in count are unequal.
			DatatypeType = datatypeType;
			RetrievalOptions = retrievalOptions;
			SampleCount = sampleCount;
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			// The assembly-qualified name lets Type.GetType find the type on read. The enum is
			// stored as an int.
			info.AddValue(nameof(DatatypeType), DatatypeType.AssemblyQualifiedName);
			info.AddValue(nameof(RetrievalOptions), (int)RetrievalOptions);
			info.AddValue(nameof(SampleCount), SampleCount);
		}
		protected DependencyRulesBase(SerializationInfo info, StreamingContext context) {
			// The named type must be loadable at read time. Type.GetType returns null rather than
			// throwing when it cannot resolve the name.
			DatatypeType = Type.GetType(info.GetString(nameof(DatatypeType))!)!;
			RetrievalOptions = (RetrievalOptions)info.GetInt32(nameof(RetrievalOptions));
			SampleCount = info.GetInt32(nameof(SampleCount));
		}

		/// <summary>
		/// True if the option specified needs to have current data retrieved
		/// </summary>
		[JsonIgnore]
		public bool NeedsCurrentRetrieval => this.RetrievalOptions == RetrievalOptions.Current;
		/// <summary>
		/// True if the option specified needs to have historical data retrieved.
		/// </summary>
		[JsonIgnore]
		public bool NeedsHistoricalRetrieval => this.RetrievalOptions is RetrievalOptions.HistoricalPeriodic or RetrievalOptions.HistoricalNonPeriodic or
			RetrievalOptions.LastNSamples or RetrievalOptions.LastNDays or RetrievalOptions.LastSampleLastNDays;
		/// <summary>
		/// True if the option specified will be subscribed to
		/// </summary>
		[JsonIgnore]
		public bool ShouldSubscribe => this.RetrievalOptions == RetrievalOptions.Subscribe;
		/// <summary>
		/// if <see cref="RetrievalOptions"/> is <see cref="RetrievalOptions.HistoricalPeriodic"/>, <see cref="RetrievalOptions.HistoricalNonPeriodic"/> or <see cref="RetrievalOptions.Current"/>,
		/// this will return the requested sample count.
		/// </summary>
		[JsonIgnore]
		public int MinimumRequiredSamples {
			// JsonIgnore keeps Json.NET from reading these getters, which throw for most options.
			// All three read the same SampleCount, and the option picks its meaning. For example,
			// LastNDays with 7 gives DaysRequested 7 while MinimumRequiredSamples throws.
			// Subscribe fits none of them.
			get {
				// Current is accepted here although it is not a historical option.
				if (!(this.RetrievalOptions is RetrievalOptions.HistoricalPeriodic or RetrievalOptions.HistoricalNonPeriodic or RetrievalOptions.Current)) {
					throw new InvalidOperationException($"{nameof(MinimumRequiredSamples)} cannot be interpreted for {this.RetrievalOptions}");
				}
				return this.SampleCount;
			}
		}
		/// <summary>
		/// If <see cref="RetrievalOptions"/> is <see cref="RetrievalOptions.LastNDays"/> or <see cref="RetrievalOptions.LastSampleLastNDays"/>, 
		/// this will return the requested day count
		/// </summary>
		[JsonIgnore]

		public int DaysRequested {
			get {
				if (!(this.RetrievalOptions is RetrievalOptions.LastNDays or RetrievalOptions.LastSampleLastNDays)) {
					throw new InvalidOperationException($"{nameof(DaysRequested)} cannot be interpreted for {this.RetrievalOptions}");
				}
				// Returns -1 for a rule built with the single-argument AnalysisDependencyRule
				// constructor.
				return this.SampleCount;
			}
		}
		/// <summary>
		/// If <see cref="RetrievalOptions"/> is <see cref="RetrievalOptions.LastNSamples"/>, 
		/// this will return the requested sample count
		/// </summary>
		[JsonIgnore]
		public int SamplesRequested {
			get {
				if (this.RetrievalOptions != RetrievalOptions.LastNSamples) {
					throw new InvalidOperationException($"{nameof(SamplesRequested)} cannot be interpreted for {this.RetrievalOptions}");
				}
				return this.SampleCount;
			}
		}
	}
	/// <summary>
	/// Specifies a the longest amount of time a dependency can go without having a new freshness update
	/// </summary>
#pragma warning disable CA1815
	[Serializable]
	public struct DependencyAge : IEquatable<DependencyAge> {
#pragma warning restore CA1815
		/// <summary>
		/// Signals to the consuming application to determine an age for itself
		/// </summary>
		public static readonly DependencyAge Auto = new(TimeSpan.Zero, true);
		/// <summary>
		/// Signals there is no age, and the consumer must ensure the dependency is fresh.
		/// </summary>
		public static readonly DependencyAge Zero = new(TimeSpan.Zero);
		/// <summary>
		/// Declares that a dependency will outlive the consuming datatype
		/// </summary>
		public static readonly DependencyAge MaxValue = new DependencyAge(TimeSpan.MaxValue);
		/// <summary>
		/// Json.NET writes this private flag under the name Auto. It passes the flag back through
		/// the constructor parameter auto, matching parameter names to property names regardless of
		/// case. default(DependencyAge) has the flag false and a zero Age, so it equals Zero, not
		/// Auto.
		/// </summary>
		[JsonProperty("Auto")]
		private readonly bool _auto;
		/// <summary>
		/// The longest amount of time the dependency can go without a freshness update
		/// </summary>
		public TimeSpan Age;
		/// <summary>
		/// Non-auto ages. Code outside this assembly gets them from the From factories, Zero or
		/// MaxValue.
		/// </summary>
		internal DependencyAge(TimeSpan t) : this(t, false) { }

		[JsonConstructor]
		private DependencyAge(TimeSpan age, bool auto = false) : this() {
			Age = age;
			_auto = auto;
		}

		/// <summary>
		/// Declares that the <see cref="DependencyAge"/> can be assigned to a <see cref="TimeSpan"/> variable
		/// </summary>
		/// <exception cref="InvalidCastException">Thrown when trying to cast a <see cref="DependencyAge"/> that is <see cref="Auto"/></exception>
		public static implicit operator TimeSpan(DependencyAge o) {
			// The zero Age of Auto carries no meaning, so the conversion throws instead of
			// returning zero; check for Auto first. For example, assigning the MaxAge of a rule
			// built without an age to a TimeSpan throws.
			if (o.Equals(Auto)) {
				throw new InvalidCastException($"{Auto} cannot be cast to {nameof(TimeSpan)}");
			}
			return o.Age;
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of milliseconds.
		/// </summary>
		/// <param name="milliseconds">Milliseconds to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed milliseconds.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="milliseconds"/> is negative.</exception>
		public static DependencyAge FromMilliseconds(int milliseconds) {
			// Zero is allowed and yields a value equal to Zero.
			if (milliseconds < 0) {
				throw new ArgumentException($"{nameof(milliseconds)} can not be negative");
			}
			// The int parameter caps this at 2,147,483,647 ms, about 24.8 days.
			return new DependencyAge(TimeSpan.FromMilliseconds(milliseconds));
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of seconds.
		/// </summary>
		/// <param name="seconds">Seconds to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed seconds.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="seconds"/> is negative.</exception>
		public static DependencyAge FromSeconds(int seconds) {
			if (seconds < 0) {
				throw new ArgumentException($"{nameof(seconds)} can not be negative");
			}
			return new DependencyAge(TimeSpan.FromSeconds(seconds));
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of minutes.
		/// </summary>
		/// <param name="minutes">Minutes to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed minutes.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="minutes"/> is negative.</exception>
		public static DependencyAge FromMinutes(int minutes) {
			if (minutes < 0) {
				throw new ArgumentException($"{nameof(minutes)} can not be negative");
			}
			return new DependencyAge(TimeSpan.FromMinutes(minutes));
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of hours.
		/// </summary>
		/// <param name="hours">Hours to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed hours.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="hours"/> is negative.</exception>
		public static DependencyAge FromHours(int hours) {
			if (hours < 0) {
				throw new ArgumentException($"{nameof(hours)} can not be negative");
			}
			// TimeSpan tops out near 256,204,778 hours, so larger values make TimeSpan.FromHours
			// throw OverflowException.
			return new DependencyAge(TimeSpan.FromHours(hours));
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of days.
		/// </summary>
		/// <param name="days">Days to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed days.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="days"/> is negative.</exception>
		public static DependencyAge FromDays(int days) {
			if (days < 0) {
				throw new ArgumentException($"{nameof(days)} can not be negative");
			}
			// Days above 10,675,199, the TimeSpan limit, make TimeSpan.FromDays throw
			// OverflowException.
			return new DependencyAge(TimeSpan.FromDays(days));
		}
		/// <summary>
		/// Creates a <see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specified number of ticks.
		/// </summary>
		/// <param name="ticks">Ticks to use for the age.</param>
		/// <returns><see cref="DependencyAge"/> with the <see cref="Age"/> property set to the specifed ticks.</returns>
		/// <exception cref="ArgumentException">Thrown when <paramref name="ticks"/> is negative.</exception>
		public static DependencyAge FromTicks(int ticks) {
			if (ticks < 0) {
				throw new ArgumentException($"{nameof(ticks)} can not be negative");
			}
			// A tick is 100 ns, so the int parameter limits this to about 214.7 seconds.
			return new DependencyAge(TimeSpan.FromTicks(ticks));
		}
		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
		public bool Equals(DependencyAge other) {
			// Auto matches only Auto, whatever the Age. Auto and Zero both hold a zero Age yet
			// compare unequal.
			if (!(_auto || other._auto)) {
				return Age == other.Age;
			}
			return _auto && other._auto;
		}
		/// <summary>
		/// Indicates if two <see cref="DependencyAge"/>s are equal.
		/// </summary>
		/// <param name="o1">First age to check.</param>
		/// <param name="o2">Second age to check.</param>
		/// <returns>True if both ages are equivalent, false otherwise.</returns>
		public static bool operator ==(DependencyAge o1, DependencyAge o2) {
			return o1.Equals(o2);
		}
		/// <summary>
		/// Indicates if two <see cref="DependencyAge"/>s are not equal.
		/// </summary>
		/// <param name="o1">First age to check.</param>
		/// <param name="o2">Second age to check.</param>
		/// <returns>True if both ages are not equivalent, false otherwise.</returns>
		public static bool operator !=(DependencyAge o1, DependencyAge o2) {
			return !o1.Equals(o2);
		}
		/// <summary>
		/// Indicates whether the <see cref="Age"/> property is equal to the specified object.
		/// </summary>
		/// <param name="obj">An object to compare with this <see cref="Age"/>.</param>
		/// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
		public override bool Equals(object? obj) {
			// Only a boxed DependencyAge can match. A TimeSpan argument gives false even when it
			// equals Age.
			if (obj is DependencyAge dependencyAge) {
				return Equals(dependencyAge);
			}
			return false;
		}
		/// <summary>
		/// Returns a hash code for the current object.
		/// </summary>
		/// <returns>hash code.</returns>
		public override int GetHashCode() {
			// The flag is included, so Auto and Zero hash differently although they share a zero
			// Age.
			return (_auto, Age).GetHashCode();
		}
	}
}
